using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// SpecialRunner (prototype): a special token rides the conveyor leftward to "ConveyorEndNode" and is hidden
	/// there; a click on it ("3DCamera" gives its screen box) destroys it. The HUD's LumberTimer bar with its
	/// spinning HudClock sits at the top.
	/// </summary>
	static class SpecialRunnerScene
	{
		public static void Register()
		{
			Engine.RegisterScene("SpecialRunner", Build);
		}

		static void Build()
		{
			K.Obj("3DCamera", null, 0, 0, -10).AddComponent<Camera>();
			K.Obj("ConveyorEndNode", null, -4, 0);
			SpecialRunner special = K.Add<SpecialRunner>("Special", null, 4, 0);
			special.gameObject.AddComponent<MeshRenderer>().material = K.Asset<Material>("Blank/Special");
			special.transform.localScale = Vector3.one * 0.5f;

			LumberTimer timer = K.Add<LumberTimer>("LumberTimer", null, 0, 3);
			Transform t = timer.transform;
			timer.barRenderer = K.Plane("TimerBar", t, 0, 0);
			timer.clockStart = K.Obj("ClockStart", t, 2, 0).transform;
			timer.clockEnd = K.Obj("ClockEnd", t, -2, 0).transform;
			HudClock clock = K.Add<HudClock>("HudClock", t, 2, 0, -0.1f);
			clock.clockMain = K.Plane("ClockMain", clock.transform, 0, 0).gameObject;
			clock.clockHandLarge = K.Plane("HandLarge", clock.transform, 0, 0, -0.01f).gameObject;
			clock.clockHandSmall = K.Plane("HandSmall", clock.transform, 0, 0, -0.02f).gameObject;
			timer.clock = clock;
		}
	}
}
