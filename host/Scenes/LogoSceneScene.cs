/*
 * Registers the "LogoScene" builder, which puts the main camera and a LogoScene component on new
 * root objects and gives that component an audio source, two clips, three planes and a particle
 * emitter.
 */
using UnityEngine;

namespace Host
{
	/// <summary>LogoScene: the studio logo with three pops and a burst of particles, then TitleScreen.</summary>
	static class LogoSceneScene
	{
		public static void Register()
		{
			Engine.RegisterScene("LogoScene", Build);
		}

		static void Build()
		{
			SceneKit.MainCamera();
			LogoScene logo = SceneKit.Add<LogoScene>("LogoScene", null, 0, 0);
			logo.audioSrc = logo.gameObject.AddComponent<AudioSource>();
			logo.popSound = SceneKit.Asset<AudioClip>("Audio/pop");
			logo.dorbetorSound = SceneKit.Asset<AudioClip>("Audio/dorbetor");
			// With the camera 150 units high, y 10 and -40 both lie inside its view.
			logo.logoPlaneOwl = SceneKit.Plane("OwlLogo", null, 0, 10, 10);
			logo.text = SceneKit.Plane("LogoText", null, 0, -40, 10);
			logo.logoPlaneDORBETOR = SceneKit.Plane("DorbetorLogo", null, 0, 0, 10);
			logo.emitter = SceneKit.Add<ParticleEmitter>("Particles", null, 0, 10, 5);
		}
	}
}
