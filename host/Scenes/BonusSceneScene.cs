using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// BonusScene (prototype prize wheel): after 3 s the MainGameUI hides and the 3D camera moves in; a click
	/// throws the axe from below into the spinning wheel, the prize nearest the axe flies to the highlight spot,
	/// and a click puts it back and spins again. Eight prizes sit in slots round the wheel's rim. StoreDemo's
	/// button (top of the screen) opens the store.
	/// </summary>
	static class BonusSceneScene
	{
		public static void Register()
		{
			Engine.RegisterScene("BonusScene", Build);
		}

		static void Build()
		{
			BonusSceneManager bonus = K.Add<BonusSceneManager>("BonusSceneManager", null, 0, 0);
			int ui = LayerMask.NameToLayer("UI");
			Camera camera2D = K.MainCamera();
			camera2D.cullingMask = 1 << ui;
			bonus.camera2D = camera2D.gameObject;
			bonus.camera3D = K.Obj("Camera3D", null, 0, 0, -20);
			bonus.camera3D.AddComponent<Camera>().cullingMask = ~(1 << ui);
			bonus.camera3DPosition = K.Obj("Camera3DPosition", null, 0, 0, -12);
			bonus.MainGameUI = K.Obj("MainGameUI", null, 0, 0, -1);
			K.Text("BonusText", bonus.MainGameUI.transform, 0, 40, "BONUS WHEEL").gameObject.layer = ui;

			bonus.wheel = K.Plane("Wheel", null, 0, 0, 1).gameObject;
			bonus.prizes = new GameObject[8];
			for (int i = 0; i < 8; i++)
			{
				float a = 45 * i * Mathf.Deg2Rad;
				GameObject slot = K.Obj("Slot" + i, bonus.wheel.transform, 3 * Mathf.Sin(a), 3 * Mathf.Cos(a));
				bonus.prizes[i] = K.Plane("Prize" + i, slot.transform, 0, 0).gameObject;
			}

			bonus.axeMover = K.Obj("AxeMover", null, 0, -8);
			bonus.axe = K.Plane("Axe", bonus.axeMover.transform, 0, 0).gameObject;
			bonus.axeStartPosition = K.Obj("AxeStartPosition", null, 0, -8);
			bonus.axeFinishPosition = K.Obj("AxeFinishPosition", null, 0, -3.2f);
			bonus.highlightPrizePosition = K.Obj("HighlightPrizePosition", null, 0, 0, -5);

			K.Add<StoreDemo>("StoreDemo", null, 0, 0).store = StoreKit.Build(null);
		}
	}
}
