/// <summary>
/// Groups scene names as string constants: a loader, a home base, a game scene, a title screen and
/// five numbered storyboards, among others. Each constant's value equals its own name.
/// </summary>
public class SceneNames
{
  public const string IntroAnimation = "IntroAnimation";
	public const string LoaderScreen = "LoaderScreen";
	public const string LogoScene = "LogoScene";
	public const string LoaderIntermediate = "LoaderIntermediate";
	public const string HomeBase = "HomeBase";
	public const string GameScene = "GameScene";
	public const string TitleScreen = "TitleScreen";
	public const string Storyboard1 = "Storyboard1";
	public const string Storyboard2 = "Storyboard2";
	public const string Storyboard3 = "Storyboard3";
	public const string Storyboard4 = "Storyboard4";
	public const string Storyboard5 = "Storyboard5";
}
