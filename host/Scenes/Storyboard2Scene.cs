/*
 * Registers the Storyboard2 builder, which sets up the shared SB rig, the sb2 clip, the driver and
 * seven slides, then moves slides 3 to 6 and all four props under one holder so they travel
 * together.
 */
using UnityEngine;
using K = Host.SceneKit;
using S = Host.StoryboardKit;

namespace Host
{
	/// <summary>Storyboard2: seven slides, the falling pinecone and the hands that catch it, narrated by sb2.</summary>
	static class Storyboard2Scene
	{
		public static void Register()
		{
			Engine.RegisterScene("Storyboard2", Build);
		}

		static void Build()
		{
			SB sb = S.Sb();
			K.Add<Storyboard2Sounds>("Storyboard2Sounds", null, 0, 0).sb2 = K.Asset<AudioClip>("Audio/sb2");
			Storyboard2 s = K.Add<Storyboard2>("Storyboard2", null, 0, 0);
			s.sb = sb;
			s.storyboardRenderers = S.Slides(sb.storyHolder, 7);
			s.area4Holder = K.Obj("Area4Holder", sb.storyHolder, 0, 0, -0.5f);
			Transform a = s.area4Holder.transform;
			// Setting parent keeps each slide's world position, so these slides stay where Slides
			// placed them.
			for (int i = 3; i < 7; i++)
				s.storyboardRenderers[i].transform.parent = a;
			s.pineconesb4 = S.Prop("PineconeSb4", a, 0, 3).transform;
			s.pinecone = S.Prop("Pinecone", a, 0, 3).transform;
			s.hands = S.Prop("Hands", a, 0, -3).transform;
			s.pineconeCaught = S.Prop("PineconeCaught", a, 0, 4).transform;
		}
	}
}
