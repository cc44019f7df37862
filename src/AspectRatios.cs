/// <summary>
/// Classifies the screen the same way AdjustForAspectRatio does: below 1.4 is 4:3, up to 1.51 is
/// 3:2, wider is 16:9.
/// </summary>
public static class AspectRatios
{
	public static AspectRatio GetAspectRatio() {
		float aspectRatio = (float)ScreenEx.width / (float)ScreenEx.height;
		if (aspectRatio < 1.4f) {
			return AspectRatio.Aspect4by3;
		}
		return aspectRatio <= 1.51f ? AspectRatio.Aspect3by2 : AspectRatio.Aspect16by9;
	}
}
