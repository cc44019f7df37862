using System;
using System.IO;
using System.Linq;
using Host;
using Xunit;

// The runs the tests share: a session on its own temp prefs file, as the console starts one.
static class Session
{
	// Seeds the prefs file with lines "type\tkey\tvalue", starts scene, runs body, deletes the file; fresh (if any) runs
	// before the session and again before the file goes.
	public static void Run(string scene, string[] prefs, Action<HostSession, StringWriter> body, string platform = "Standalone", Action fresh = null)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, string.Concat(prefs.Select(p => p + "\n")));
		try
		{
			fresh?.Invoke();
			StringWriter output = new StringWriter();
			HostSession host = new HostSession(output, file, platform);
			host.Start(scene);
			body(host, output);
		}
		finally
		{
			fresh?.Invoke();
			File.Delete(file);
		}
	}

	public static void Do(HostSession host, params string[] lines)
	{
		foreach (string line in lines)
			host.Run(line);
	}

	// Runs frames until done holds, at most the given seconds.
	public static void WaitFor(HostSession host, Func<bool> done, string what, int seconds = 40)
	{
		for (int i = 0; i < 60 * seconds && !done(); i++)
			host.Frames(1);
		Assert.True(done(), "waited " + seconds + " s for " + what + "\n" + host.Output);
	}
}
