/// <summary>
/// What a SpecialBar announces.
/// </summary>
public enum SpecialType { straightShot, mapleShot, timeFreeze, animalFailure, explodingFinish, mapleFinish }
