/*
 * Drives the level editor's calls on real data. The first test copies the shipped LevelXMLs into a
 * throwaway data folder, edits and saves the group list, then rereads it and checks both the XML
 * round trip and the used and unused group listings. The second test plays W1L2, stops its own
 * tosses, spawns a two-toss group by hand and kills it part way. OnCopy swaps both Engine paths
 * around its body and resets the engine after each swap. It puts the old paths back even when an
 * assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class EditorTests
{
	// The level editor's calls on a copy of the shipped LevelXMLs: Engine.DataPath (Application.dataPath) holds its Resources.
	static void OnCopy(Action<string> body)
	{
		// The Guid gives each run its own folder, so a folder left over from an earlier failed run
		// cannot collide with this one.
		string data = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
		string levels = Path.Combine(data, "Resources", "LevelXMLs");
		Directory.CreateDirectory(levels);
		foreach (string f in Directory.GetFiles(Path.Combine(Engine.ResourcesPath, "LevelXMLs")))
			File.Copy(f, Path.Combine(levels, Path.GetFileName(f)));
		string oldData = Engine.DataPath, oldResources = Engine.ResourcesPath;
		try
		{
			Engine.DataPath = data;
			Engine.ResourcesPath = Path.Combine(data, "Resources");
			// The reset comes after the paths change, so the body loads from the copy and not the
			// shipped files.
			Engine.Reset();
			body(levels);
		}
		finally
		{
			Engine.DataPath = oldData;
			Engine.ResourcesPath = oldResources;
			// This reset runs after the restore, so later tests see the shipped data again before
			// the copy is deleted.
			Engine.Reset();
			Directory.Delete(data, true);
		}
	}

	static List<GroupTossObject> Groups()
	{
		// The group list is parsed afresh on every call; after Engine.Reset this picks up whatever
		// Groups.xml was last saved.
		return TossXMLParser.ParseGroupTossXML(ResourceLoader.LoadXMLFromResources("Groups", "LevelXMLs"));
	}

	[Fact]
	public void EditedGroupsSaveToDataPathReadBackUnchangedAndListingsFollow()
	{
		OnCopy(levels =>
		{
			List<GroupTossObject> groups = Groups();
			// On the untouched copy, every group is used by some level, and only W1L1 uses W1L1G1.
			Assert.Empty(TossXMLParser.AllUnusedGroupsById());
			Assert.Equal(groups.Count, TossXMLParser.AllUsedGroupsById().Length);
			Assert.Equal(new[] { "W1L1" }, TossXMLParser.ListAllLevelsContainingGroupID("W1L1G1", groups));

			// A new group tossed from launch position 200 (left of the bottom), aimed 1 unit right of its line.
			float launchAngle = LevelEditorUtils.CalcVerticalAngle(1f, 200f, 5f);
			Assert.Equal(-1.71f, LevelEditorUtils.GetPositionOnCircle(200f, 5f).x, 2);
			// The read-back check below shows how these map: 0.25 is the time delay, and
			// AnimationIndex is left unset.
			TossObject toss = new TossObject(3, 200f, 45f, launchAngle, 11.5f, -0.5f, 0.25f) { MultiCutCount = 2, PercentGravity = 0.8f, SpecialIndex = 1 };
			groups.Add(new GroupTossObject { id = "EditorG1", tossObjList = new List<TossObject> { toss, new TossObject(0, 180f, 0f, 90f, 11f, 0f, 1f) } });
			string xml = TossXMLGenerator.GenerateAllGroupTossXML(groups);
			FileEditor.SaveXML(xml);
			Assert.Equal(xml, File.ReadAllText(Path.Combine(levels, "Groups.xml")));
			// Whole values are written without decimals, as "180" and "11", and attributes that
			// were not set on a toss are left out.
			Assert.Contains("<toss itemID=\"0\" launchPos=\"180\" startingItemAngle=\"0\" launchAngle=\"90\" launchForce=\"11\" launchTorque=\"0\" timeDelay=\"1\" />", xml);

			Engine.Reset(); // the next run reads the saved file
			List<GroupTossObject> back = Groups();
			// The regenerated XML must match the saved text exactly, so nothing is lost or
			// reordered by a save and a parse.
			Assert.Equal(xml, TossXMLGenerator.GenerateAllGroupTossXML(back));
			TossObject read = back[back.Count - 1].tossObjList[0];
			// AnimationIndex reads back as -1 although it was never set.
			Assert.Equal((launchAngle, 0.25f, 2, 0.8f, -1, 1), (read.LaunchAngle, read.TimeDelay, read.MultiCutCount, read.PercentGravity, read.AnimationIndex, read.SpecialIndex));
			// No level references the new group, so it is the only unused one, and no level lists
			// it.
			Assert.Equal(new[] { "EditorG1" }, TossXMLParser.AllUnusedGroupsById());
			Assert.Empty(TossXMLParser.ListAllLevelsContainingGroupID("EditorG1", back));
		});
	}

	/// <summary>
	/// Only direct children are counted, and only those active themselves; inactive ones stay under
	/// the container and are skipped.
	/// </summary>
	static int Shown(Transform t)
	{
		int n = 0;
		foreach (Transform c in t)
			if (c.gameObject.activeSelf) n++;
		return n;
	}

	[Fact]
	public void ManualGroupSpawnsInGameSceneWithoutScoringAndKillStopsTheRest()
	{
		Session.Run("GameScene", new string[0], (host, output) =>
		{
			GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel("W1L2"));
			// Polls at most 600 frames for input to be enabled; after that the test goes on
			// regardless.
			for (int i = 0; i < 600 && InteractionController.singleton.IsDisabled; i++)
				host.Frames(1);
			LogTosser tosser = (LogTosser)UnityEngine.Object.FindObjectOfType(typeof(LogTosser));
			tosser.KillAllGroupTosses(); // the editor holds the level: its first group, still waiting, is not tossed
			Transform logs = GameObject.Find("LogsContainer").transform;
			GroupTossObject group = new GroupTossObject { id = "EditorG1", tossObjList = new List<TossObject> {
				new TossObject(0, 180f, 0f, 90f, 11.5f, 0f, 0f), new TossObject(0, 180f, 0f, 90f, 11.5f, 0f, 2f) } };
			// The returned 2 matches the 2 s delay of the group's second toss.
			Assert.Equal(2f, tosser.ManualSpawnGroup(group, logs, false, false));
			host.Run("wait 0.5");
			Assert.True(tosser.IsManualSpawnGroupTossing);
			// At 0.5 s only the first toss has flown; the second is still waiting out its 2 s
			// delay.
			Assert.Equal(1, Shown(logs));
			tosser.KillAllGroupTosses();
			Assert.False(tosser.IsManualSpawnGroupTossing);
			host.Run("wait 6");
			// The kill has dropped the pending second toss, and by now the first log has fallen
			// and been hidden, so none is shown.
			Assert.Equal(0, Shown(logs));
			Assert.Equal(0, ((ScoreSystem)UnityEngine.Object.FindObjectOfType(typeof(ScoreSystem))).TotalScore);
			Assert.Equal("GameScene", Application.loadedLevelName);
		}, fresh: Engine.Reset);
	}
}
