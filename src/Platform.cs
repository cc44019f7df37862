/// <summary>
/// The devices the game tells apart; Standalone is the desktop player.
/// </summary>
public enum Platform { iPhone, iPhoneRetina, iPhone5, iPad, iPadRetina, Android, BB10, Standalone }
