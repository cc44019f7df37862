/// <summary>
/// The game's 27 achievements. Names are ids: they form the saved-progress keys and the platform
/// achievement ids, and are parsed back by name.
/// </summary>
public enum Achievement
{
	TapAnimals, Credits, LettersRanger, LettersJill, RewatchCutscene,
	UseSyrup15, UseSyrup50, UseSyrup100, Get1Painting, HitAnimals10,
	PlaidAll, GoldAll, SilverAll, BronzeAll,
	BeatWorld1, BeatWorld2, BeatWorld3, BeatWorld4,
	GoalsComplete, BuyFivePictures, BuyAllBeards, OwnAllSyrupsAtOnce,
	SpendLogs5000, SpendLogs50000, SpendLogs100000,
	BeatLevel1Beard, BeatLevel3Beards
}
