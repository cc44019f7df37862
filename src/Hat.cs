/// <summary>
/// Hats an animal can wear. None must stay 0 and the values contiguous: Animal.CycleHats steps
/// through them by number and wraps back to None.
/// </summary>
public enum Hat { None = 0, Classy, Spooky, Pilgrim, Holiday, Scarf, Snowman, Warm }
