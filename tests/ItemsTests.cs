using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

public class ItemsTests
{
	static void Play(string level, string[] prefs, Action<HostSession, StringWriter> body)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, string.Join("\n", prefs) + "\n");
		StringWriter output = new StringWriter();
		try
		{
			Fresh();
			HostSession host = new HostSession(output, file);
			host.Start("GameScene");
			if (level != null)
				GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(level));
			body(host, output);
		}
		finally
		{
			File.WriteAllText("/tmp/items/out.log", output.ToString());
			Fresh();
			File.Delete(file);
		}
	}

	static void Fresh()
	{
		Engine.Reset();
		GlobalStorage.ClearSingleton();
		typeof(GoalManager).GetField("isDestroyed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	static T[] All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	static void WaitFor(HostSession host, Func<bool> done, string what)
	{
		for (int i = 0; i < 60 * 40 && !done(); i++)
			host.Frames(1);
		Assert.True(done(), "waited 40 s for " + what);
	}

	static void Swipe(HostSession host, Vector3 from, Vector3 to, float seconds = 0.2f)
	{
		Vector3 a = Camera.main.WorldToScreenPoint(from), b = Camera.main.WorldToScreenPoint(to);
		host.Run(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0} {4}", a.x, a.y, b.x, b.y, seconds));
	}

	static ScoreSystem Score() { return All<ScoreSystem>()[0]; }

	[Fact]
	public void Scratch()
	{
		Play("W1L5", new string[0], (host, output) =>
		{
			WaitFor(host, () => All<MapleSyrupJug>().Length > 0 && All<MapleSyrupJug>()[0].transform.position.y < 3 && All<MapleSyrupJug>()[0].rigidbody.velocity.y < 1, "the jug");
			MapleSyrupJug jug = All<MapleSyrupJug>()[0];
			TossableItem log = All<TossableItem>().First(t => t.isLog && t.gameObject.activeSelf);
			StringWriter w = new StringWriter();
			Vector3 a = log.transform.position, b = jug.transform.position, d = (b - a).normalized;
			Swipe(host, a - d * 0.6f, b + d * 0.3f);
			WaitFor(host, () => All<TossableItem>().Count(t => t.isLog && t.transform.position.z == 5 && !t.IsComplete) == 3 && !InteractionController.singleton.IsRecorderPlaying() && Time.timeScale > 0.3f, "the jug's logs");
			w.WriteLine(Time.time + " score " + Score().TotalScore + " " + string.Join(" | ", All<TossableItem>().Select(t => t.name + " " + t.transform.position)));
			Swipe(host, new Vector3(-1.3f, 0.4f, 5), new Vector3(1.3f, 0.4f, 5));
			WaitFor(host, () => Score().TotalScore > 7, "the tally");
			host.Run("wait 1");
			w.WriteLine(Time.time + " score " + Score().TotalScore + " maple " + GamePlayStats.NumOfSyrupsUsedThisLevel);
			File.WriteAllText("/tmp/items/scratch.log", w.ToString());
		});
	}
}
