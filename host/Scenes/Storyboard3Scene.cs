/*
 * Registers the Storyboard3 builder: the shared SB rig, the sb3 clip, the driver, seven slides and
 * the props, all under the story holder.
 */
using UnityEngine;
using K = Host.SceneKit;
using S = Host.StoryboardKit;

namespace Host
{
	/// <summary>Storyboard3: seven slides, the glowing beaver, the hit, the blinking eyelids and the kiss, narrated by sb3.</summary>
	static class Storyboard3Scene
	{
		public static void Register()
		{
			Engine.RegisterScene("Storyboard3", Build);
		}

		static void Build()
		{
			SB sb = S.Sb();
			K.Add<Storyboard3Sounds>("Storyboard3Sounds", null, 0, 0).sb3 = K.Asset<AudioClip>("Audio/sb3");
			Storyboard3 s = K.Add<Storyboard3>("Storyboard3", null, 0, 0);
			s.sb = sb;
			Transform h = sb.storyHolder;
			s.storyboardRenderers = S.Slides(h, 7);
			s.beaver = S.Prop("Beaver", h);
			// The container at z -1 plus Prop's own -1 puts the glow at -2, ahead of the beaver at
			// -1.
			s.beaverGlowContainer = K.Obj("BeaverGlowContainer", h, 0, 0, -1);
			s.beaverGlow = S.Prop("BeaverGlow", s.beaverGlowContainer.transform);
			// Paired states share a spot: both beavers 3 right, both Jacks 3 left, both Jills at
			// the centre.
			s.beaverRising = S.Prop("BeaverRising", h, 3, 0);
			s.beaverHit = S.Prop("BeaverHit", h, 3, 0);
			s.jackNormal = S.Prop("JackNormal", h, -3, 0);
			s.jackHit = S.Prop("JackHit", h, -3, 0);
			s.hitBurst = S.Prop("HitBurst", h, 0, 1);
			// The eyelids start 3 above and 3 below centre.
			s.eyelidTop = S.Prop("EyelidTop", h, 0, 3);
			s.eyelidBottom = S.Prop("EyelidBottom", h, 0, -3);
			s.jill = S.Prop("Jill", h);
			s.jillkiss = S.Prop("JillKiss", h);
			s.eyeGlimmer1 = S.Prop("EyeGlimmer1", h, -1, 1);
			s.eyeGlimmer2 = S.Prop("EyeGlimmer2", h, 1, 1);
		}
	}
}
