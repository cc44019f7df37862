/*
 * Checks rules that need no scene: parsing toss group and level files and writing them back, medal
 * thresholds, and WorldLevel names. The level and culture tests parse Groups first, because the
 * level parser looks up each wave's id in those groups. The medal test resets the engine, the
 * prefs and the GlobalStorage singleton before it starts, since medals read the highest completed
 * level from that singleton.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Rules the jobs rest on that need no scene: the toss files, medals and level names.
public class RulesTests
{
	/// <summary>
	/// Three groups: one with two tosses that leave most attributes out, one whose only toss sets a
	/// fractional gravity, and one with no tosses.
	/// </summary>
	const string Groups =
		"<groups>\n" +
		"<group id=\"W1L1G1\">\n<toss itemID=\"3\" launchPos=\"120\" timeDelay=\"0.5\"/>\n<toss itemID=\"4\" multiCutCount=\"2\" specialIndex=\"1\"/>\n</group>\n" +
		"<group id=\"W1L1G2\">\n<toss itemID=\"5\" percentGravity=\"0.5\"/>\n</group>\n" +
		"<group id=\"empty\">\n</group>\n" +
		"</groups>\n";

	[Fact]
	public void GroupsFileKeepsTossesAndDefaults()
	{
		List<GroupTossObject> groups = TossXMLParser.ParseGroupTossXML(Groups);
		Assert.Equal(new[] { "W1L1G1", "W1L1G2", "empty" }, groups.ConvertAll(g => g.id));
		TossObject first = groups[0].tossObjList[0], second = groups[0].tossObjList[1];
		Assert.Equal(2, groups[0].tossObjList.Count);
		Assert.Equal(3, first.ItemIndex);
		Assert.Equal(120f, first.LaunchPosition);
		// Attributes left out of a toss default to a launch angle of 90, animation index -1 and
		// gravity 1.
		Assert.Equal(90f, first.LaunchAngle);
		Assert.Equal(-1, first.AnimationIndex);
		Assert.Equal(1f, first.PercentGravity);
		Assert.Equal(2, second.MultiCutCount);
		Assert.Equal(1, second.SpecialIndex);
		Assert.Equal(0.5f, groups[1].tossObjList[0].PercentGravity);
	}

	[Fact]
	public void LevelFileFoldsPausesAndDropsUnknownIds()
	{
		List<GroupTossObject> groups = TossXMLParser.ParseGroupTossXML(Groups);
		string level = "<level>\n<pause time=\"1\"/>\n<pause time=\"0.5\"/>\n<group id=\"W1L1G1\" delayTime=\"2\"/>\n" +
			"<pause time=\"4\"/>\n<group id=\"Nowhere\" delayTime=\"9\"/>\n<group id=\"empty\"/>\n" +
			"<group id=\"W1L1G2\" delayTime=\"1\"/>\n<group id=\"W1L1G1\"/>\n<pause time=\"3\"/>\n</level>\n";
		List<GroupTossObject> waves = TossXMLParser.ParseLevelXML(level, groups);
		// Pauses add up into the next kept group's delay: 1 + 0.5 + 2 = 3.5 for the first wave.
		// The 4 s pause before the unknown id and the toss-less group never reaches W1L1G2, which
		// keeps only its own 1. A group without delayTime gets 0, and the trailing 3 s pause
		// becomes a last wave with a null id.
		Assert.Equal(new[] { "W1L1G1", "W1L1G2", "W1L1G1", null }, waves.ConvertAll(g => g.id));
		Assert.Equal(new[] { 3.5f, 1f, 0f, 3f }, waves.ConvertAll(g => g.delayTime));
		// Each wave holds its own toss list, so clearing one leaves the parsed group at two
		// tosses.
		waves[0].tossObjList.Clear();
		Assert.Equal(2, groups[0].tossObjList.Count);
		Assert.Empty(TossXMLParser.ParseLevelXML("<level/>\n", groups));
	}

	[Fact]
	public void TossFilesKeepDotDecimalsUnderACommaCulture()
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		// German formatting uses a comma for decimals, so the parser and the generator must read
		// and write dots whatever the thread's culture is; the finally restores the culture for
		// later tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			List<GroupTossObject> groups = TossXMLParser.ParseGroupTossXML(Groups);
			Assert.Equal((0.5f, 0.5f), (groups[0].tossObjList[0].TimeDelay, groups[1].tossObjList[0].PercentGravity));
			List<GroupTossObject> waves = TossXMLParser.ParseLevelXML("<level>\n<pause time=\"0.5\"/>\n<group id=\"W1L1G2\" delayTime=\"1.5\"/>\n</level>\n", groups);
			Assert.Equal(2f, waves[0].delayTime);
			string xml = TossXMLGenerator.GenerateAllGroupTossXML(groups);
			// The generator drops the leading zero and writes 0.5 as ".5".
			Assert.Contains("timeDelay=\".5\"", xml);
			Assert.Contains("percentGravity=\".5\"", xml);
		}
		finally
		{
			CultureInfo.CurrentCulture = old;
		}
	}

	[Fact]
	public void MedalsFollowThresholdsAndPlaidinumIsCappedUntilTheGameIsWon()
	{
		Engine.Reset();
		Engine.PrefsFile = Path.GetTempFileName();
		PlayerPrefs.DeleteAll();
		GlobalStorage.ClearSingleton();
		// Thresholds 10, 20, 30 and 40 rank Bronze, Silver, Gold and Plaidinum. A score of 29
		// clears 20 but not 30, so Silver. A score of 45 clears all four but gets only Gold until
		// the highest completed level is raised.
		LevelDetailsObject level = new LevelDetailsObject(new WorldLevel(1, 2), "Two", "", new[] { 10, 20, 30, 40 }, 0, "Beaver", default(WeatherManager.WeatherType), false);
		Assert.Equal(LevelDetailsObject.AwardStatuses.None, level.AwardStatus);
		Assert.Equal(LevelDetailsObject.AwardStatuses.Silver, level.SetHighscoreAndRetrieveAwardStatus(29));
		Assert.Equal(LevelDetailsObject.AwardStatuses.Gold, level.SetHighscoreAndRetrieveAwardStatus(45));
		GlobalStorage.Instance.HighestLevelCompleted = new WorldLevel(4, 1);
		GlobalStorage.Instance.HighestLevelCompleted = new WorldLevel(2, 3);
		// Setting a lower level does not replace the stored highest.
		Assert.Equal(new WorldLevel(4, 1), GlobalStorage.Instance.HighestLevelCompleted);
		level.RefreshAwardStatuses();
		Assert.Equal(LevelDetailsObject.AwardStatuses.Plaidinum, level.AwardStatus);
		// Thresholds are checked in order, and the first one missed ends the climb: 45 passes 10
		// but fails 50, so it gets Bronze even though it passes 20 and 40.
		LevelDetailsObject skipped = new LevelDetailsObject(new WorldLevel(1, 3), "Three", "", new[] { 10, 50, 20, 40 }, 0, "Beaver", default(WeatherManager.WeatherType), false);
		Assert.Equal(LevelDetailsObject.AwardStatuses.Bronze, skipped.SetHighscoreAndRetrieveAwardStatus(45));
	}

	[Fact]
	public void LevelNamesReadBothWaysAndOrderByWorldThenLevel()
	{
		WorldLevel w2l10 = new WorldLevel("W2L10");
		Assert.Equal(2, w2l10.worldNum);
		Assert.Equal(10, w2l10.levelNum);
		Assert.Equal("W2L10", w2l10.ToString());
		Assert.True(new WorldLevel("").IsNull());
		Assert.True(new WorldLevel("garbage").IsNull());
		Assert.Equal("JL1_OVERALL", new WorldLevel(0, 0).ToLeaderboardId());
		Assert.Equal("JL1_W2L10", w2l10.ToLeaderboardId());
		Assert.True(new WorldLevel(1, 9) < new WorldLevel(2, 1));
		Assert.True(new WorldLevel(2, 1) < w2l10);
		// The world is compared before the level, so any level of world 3 ranks above W2L10.
		Assert.True(new WorldLevel(3, 0) >= new WorldLevel(2, 10));
		Assert.True(new WorldLevel(0, 0) < new WorldLevel(1, 1));
		Assert.Equal(0, new WorldLevel(2, 10).CompareTo(w2l10));
		Assert.True(new WorldLevel(2, 10) == w2l10);
		Assert.False(w2l10 == null);
		WorldLevel[] list = WorldLevel.ParseWLListStr(WorldLevel.WLListToStr(new[] { w2l10, new WorldLevel(1, 1) }));
		Assert.Equal(new[] { w2l10, new WorldLevel(1, 1) }, list);
		Assert.Equal("", WorldLevel.WLListToStr(null));
	}
}
