using UnityEngine;

namespace Host
{
	/// <summary>
	/// LoaderIntermediate: the in-between loader. The game reaches it through Utilities.LoadCustomSceneType, which adds
	/// the "LoaderIntermediate" object to the open scene; opened directly it loads GlobalStorage.LoadSceneType the same way.
	/// </summary>
	static class LoaderIntermediateScene
	{
		public static void Register()
		{
			Engine.RegisterScene("LoaderIntermediate", Build);
		}

		static void Build()
		{
			SceneKit.MainCamera();
			SceneKit.Add<LoaderIntermediate>("LoaderIntermediate", null, 0, 0);
		}
	}
}
