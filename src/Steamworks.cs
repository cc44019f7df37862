using ManagedSteam;
using UnityEngine;

/// <summary>
/// The game's link to Steam through ManagedSteam. On the standalone player the first use of
/// SteamInterface starts the Steam client and a kept object runs its callbacks every frame; on
/// other platforms SteamInterface is null, and every caller then skips Steam.
/// </summary>
public class Steamworks : MonoBehaviour
{
	static ISteam steam;
	static Steamworks runner;

	public static ISteam SteamInterface
	{
		get
		{
			if (runner == null && Platforms.platform == Platform.Standalone)
			{
				steam = Steam.Initialize();
				GameObject container = new GameObject("_Steamworks");
				DontDestroyOnLoad(container);
				runner = container.AddComponent<Steamworks>();
			}
			return runner == null ? null : steam;
		}
	}

	void Update()
	{
		steam.Update();
	}

	void OnDestroy()
	{
		steam.Shutdown();
		steam = null;
	}
}
