using ManagedSteam;

/// <summary>
/// The game's link to Steam through ManagedSteam. SteamInterface is null while Steam is not
/// started, and every caller then skips Steam.
/// </summary>
public static class Steamworks
{
	public static ISteam SteamInterface { get; private set; }
}
