/*
 * Registers the Storyboard4 builder: the SB rig, the sb4 clip, the driver, eight slides and the
 * Jack prop, with slides 4 and 5 moved into the fight container.
 */
using UnityEngine;
using K = Host.SceneKit;
using S = Host.StoryboardKit;

namespace Host
{
	/// <summary>Storyboard4: eight slides (the fight, slides 4 and 5, in a container that shakes), narrated by sb4.</summary>
	static class Storyboard4Scene
	{
		public static void Register()
		{
			Engine.RegisterScene("Storyboard4", Build);
		}

		static void Build()
		{
			SB sb = S.Sb();
			K.Add<Storyboard4Sounds>("Storyboard4Sounds", null, 0, 0).sb4 = K.Asset<AudioClip>("Audio/sb4");
			Storyboard4 s = K.Add<Storyboard4>("Storyboard4", null, 0, 0);
			s.sb = sb;
			Renderer[] r = s.storyboardRenderers = S.Slides(sb.storyHolder, 8);
			s.fightSceneContainer = K.Obj("FightSceneContainer", sb.storyHolder, 0, 0);
			r[4].transform.parent = s.fightSceneContainer.transform;
			r[5].transform.parent = s.fightSceneContainer.transform;
			// Animate names the clip after the object, so slide 5 plays Storyboards/Slide5.
			S.Animate(r[5].gameObject);
			s.jack = S.Prop("Jack", sb.storyHolder);
		}
	}
}
