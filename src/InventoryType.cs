/// <summary>
/// Store items; the names are the item ids of the store XML. The number ranges give the group
/// (InventoryManager.GetInventoryGroupTypeByInventoryType): syrups 0-99, beards 100-199,
/// memorabilia 200-299, log bundles from 1000; hats (300-999) and Unset fall outside them.
/// </summary>
public enum InventoryType
{
	Unset = -1,

	SyrupPecan = 0,
	SyrupMaple,
	SyrupCayenne,
	SyrupBlueSpruce,
	SYRUP_INMARKED,

	BeardSpeedUp = 100,
	BeardGameOver,
	BeardMultiCut,
	BeardLessTime,
	// The beard-combo goals name the beards by their look.
	BlackBeard = BeardSpeedUp,
	HourglassBeard = BeardLessTime,
	DevilBeard = BeardGameOver,
	MultiBeard = BeardMultiCut,

	Painting1 = 200,
	Painting2,
	Painting3,
	Painting4,
	Painting5,

	HatClassy = 300,
	HatSpooky,
	HatPilgrim,
	HatHoliday,
	HatScarf,
	HatSnowman,
	HatWarm,

	LogBundleSmall = 1000,
	LogBundleMedium,
	LogBundleLarge,
	LogBundleExtraLarge,
	LogBundleHuge,
}
