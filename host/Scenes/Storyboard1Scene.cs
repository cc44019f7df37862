using UnityEngine;
using K = Host.SceneKit;
using S = Host.StoryboardKit;

namespace Host
{
	/// <summary>Storyboard1: twelve slides, granny's sway and the falling tree, narrated by sb1.</summary>
	static class Storyboard1Scene
	{
		public static void Register()
		{
			Engine.RegisterScene("Storyboard1", Build);
		}

		static void Build()
		{
			SB sb = S.Sb();
			K.Add<Storyboard1Sounds>("Storyboard1Sounds", null, 0, 0).sb1 = K.Asset<AudioClip>("Audio/sb1");
			Storyboard1 s = K.Add<Storyboard1>("Storyboard1", null, 0, 0);
			s.sb = sb;
			s.storyboardRenderers = S.Slides(sb.storyHolder, 12);
			// Laid out where Storyboard1 moves the holder to show them: slides 3 on 14 units up, 7 and 9 on from there 16.5 right.
			for (int i = 3; i < 12; i++)
				s.storyboardRenderers[i].transform.localPosition = new Vector3(i == 7 || i >= 9 ? 16.5f : 0, 14, -0.01f * i);
			s.grannyHolder = K.Obj("GrannyHolder", sb.storyHolder, 0, 14, -0.5f).transform;
			s.grannyPlane = K.Plane("GrannyPlane", s.grannyHolder, 0, 0);
			s.grannyPlane.enabled = false;
			s.tree = S.Animate(S.Prop("Tree", sb.storyHolder, 16.5f, 14)).transform;
		}
	}
}
