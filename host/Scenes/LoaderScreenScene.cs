using UnityEngine;

namespace Host
{
	/// <summary>LoaderScreen: the splash whose script picks a logo for the device and moves on to LogoScene.</summary>
	static class LoaderScreenScene
	{
		public static void Register()
		{
			Engine.RegisterScene("LoaderScreen", Build);
		}

		static void Build()
		{
			SceneKit.MainCamera();
			LoaderScreen loader = SceneKit.Add<LoaderScreen>("LoaderScreen", null, 0, 0);
			loader.logoPlane = SceneKit.Plane("LogoPlane", null, 0, 0, 10).gameObject;
		}
	}
}
