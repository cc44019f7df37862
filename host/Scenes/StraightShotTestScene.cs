using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// StraightShotTest (prototype cut bench): two boxes whose up vectors and joining line StraightShotTest
	/// measures, with the axe (Axe, tip speed through the camera), an exploding log, a barrel Explosion with
	/// its manual shockwave ring and a self-running Shockwave, a log in the blast's reach, and what those
	/// reach for: the InteractionController (present, not running), "WhiteOut", Sounds.
	/// </summary>
	static class StraightShotTestScene
	{
		public static void Register()
		{
			Engine.RegisterScene("StraightShotTest", Build);
		}

		static void Build()
		{
			GameObject cam = K.Obj("Main Camera", null, 0, 0, -10);
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();

			StraightShotTest test = K.Add<StraightShotTest>("StraightShotTest", null, 0, 0);
			test.boxOne = K.Plane("BoxOne", null, -2, 0).transform;
			test.boxOne.localEulerAngles = new Vector3(0, 0, -90);
			test.boxTwo = K.Plane("BoxTwo", null, 2, 0.5f).transform;
			test.boxTwo.localEulerAngles = new Vector3(0, 0, 90);

			Axe axe = K.Add<Axe>("Axe", null, 0, -2);
			axe.camera3D = camera;
			axe.tip = K.Obj("Tip", axe.transform, 0, 0.5f).transform;
			axe.target = test.boxTwo;
			axe.depth = 10;

			K.Add<InteractionController>("InteractionController", null, 0, 0).enabled = false;
			K.Plane("WhiteOut", null, 0, 0, -5).enabled = false;
			Sounds sounds = K.Add<Sounds>("Sounds", null, 0, 0);
			sounds.barrelExplosion = K.Asset<AudioClip>("Audio/barrel_explosion");
			sounds.logMarkedSounds = new AudioClip[9];
			for (int i = 0; i < 9; i++)
				sounds.logMarkedSounds[i] = K.Asset<AudioClip>("Audio/log_marked_" + (i + 1));

			ExplodingLog exploding = K.Plane("ExplodingLog", null, -2, -2).gameObject.AddComponent<ExplodingLog>();
			K.Add<ParticleEmitter>("PreExplosion", exploding.transform, 0, 0).emit = false;

			Explosion explosion = K.Add<Explosion>("Explosion", null, 2, -2);
			explosion.explosionSpeed = 3;
			explosion.maxRange = 2;
			explosion.shockwaveManual = K.Plane("ShockwaveManual", explosion.transform, 0, 0).gameObject;
			Log(2, -1);

			Renderer ring = K.Plane("Shockwave", null, 0, 2);
			ring.material.SetColor("_TintColor", Color.white);
			Shockwave wave = ring.gameObject.AddComponent<Shockwave>();
			wave.speed = 2;
			wave.maxScaleX = 3;
			wave.resetDelay = 1;
		}

		// A plain log held in place, its body collider on the layer the blast looks for.
		static void Log(float x, float y)
		{
			GameObject log = K.Plane("Log", null, x, y).gameObject;
			log.AddComponent<Rigidbody>().isKinematic = true;
			log.AddComponent<TossableItem>();
			GameObject body = K.Obj("Body", log.transform, 0, 0);
			body.layer = LayerMask.NameToLayer("TossableItemCollider");
			body.AddComponent<BoxCollider>();
		}
	}
}
