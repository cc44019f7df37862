/// <summary>
/// Screen shapes: 4:3 (iPad), 3:2 (older iPhones) and anything wider.
/// </summary>
public enum AspectRatio { Aspect4by3, Aspect3by2, Aspect16by9 }
