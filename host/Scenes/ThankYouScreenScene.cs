using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// ThankYouScreen (prototype): a tap once its delay has run out loads LogoScene. Jack's Dialog bar sits at the
	/// bottom, collapsed until something slides a line in.
	/// </summary>
	static class ThankYouScreenScene
	{
		public static void Register()
		{
			Engine.RegisterScene("ThankYouScreen", Build);
		}

		static void Build()
		{
			K.MainCamera();
			K.Add<ThankYouScreen>("ThankYouScreen", null, 0, 0).startingTimeDelay = 2;

			Dialog dialog = K.Add<Dialog>("Dialog", null, 0, -50);
			Transform d = dialog.transform;
			dialog.bar = K.Plane("Bar", d, 0, 0, 1).transform;
			dialog.face = K.Plane("Face", d, -60, 0);
			dialog.faceMaterials = new Material[] { K.Asset<Material>("Dialog/JackFace"), K.Asset<Material>("Dialog/BuckFace") };
			dialog.tm = K.Text("Text", d, 10, 0, "");
		}
	}
}
