using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// AnimalSkeeball (prototype): GrabNThrow picks up "Squirrel" or "LogSplitA" under the mouse, drags them on the
	/// plane z 0 (the camera looks along +z from 10 units back) and lets go; a target sweeps along the far end.
	/// A NukeLog floats below the squirrel's lane: something dropped onto it knocks it forward and out.
	/// </summary>
	static class AnimalSkeeballScene
	{
		public static void Register()
		{
			Engine.RegisterScene("AnimalSkeeball", Build);
		}

		static void Build()
		{
			GameObject cam = K.Obj("Main Camera", null, 0, 0, -10);
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();

			GrabNThrow grab = K.Add<GrabNThrow>("GrabNThrow", null, 0, 0);
			grab.gameCamera = camera;
			grab.shadowProjector = K.Obj("ShadowProjector", null, 0, -3);
			grab.target = K.Plane("Target", null, 0, 0, 20).gameObject;
			// Drag on the squirrel's own plane; the last frame's motion aims the throw.
			grab.camdist = 10;
			grab.magnifiers = new Vector3(300, 300, 0);
			grab.forwardForce = 600;

			Body(K.Plane("Squirrel", null, -2, 1), true).gameObject.AddComponent<SphereCollider>();
			Body(K.Plane("LogSplitA", null, 2, 1), true).gameObject.AddComponent<BoxCollider>();

			Rigidbody nuke = Body(K.Plane("NukeLog", null, 0, -2), false);
			nuke.useGravity = false;
			nuke.gameObject.AddComponent<BoxCollider>();
			nuke.gameObject.AddComponent<NukeLog>();
		}

		// Kinematic until picked up: there is no floor.
		static Rigidbody Body(Renderer r, bool kinematic)
		{
			Rigidbody body = r.gameObject.AddComponent<Rigidbody>();
			body.isKinematic = kinematic;
			return body;
		}
	}
}
