/*
 * Parses option pairs into a scene, a preferences file and a platform, builds one HostSession on
 * standard output, starts the scene and runs it on standard input. Any bad option, or an
 * ArgumentException from the session constructor, exits with 2.
 */
using System;

namespace Host
{
	// The start: reads the options, then runs one session on standard input and output.
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "LoaderScreen", prefs = "prefs.txt", platform = "Standalone";
			// Steps by pairs, so a lone trailing argument is left to the odd-count check below;
			// "--scene" alone therefore prints the usage line.
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--scene": scene = args[i + 1]; break;
					case "--prefs": prefs = args[i + 1]; break;
					case "--platform": platform = args[i + 1]; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
				}
			}
			if (args.Length % 2 != 0)
			{
				Console.Error.WriteLine("usage: Host [--scene NAME] [--prefs FILE] [--platform NAME]");
				return 2;
			}
			HostSession session;
			try { session = new HostSession(Console.Out, prefs, platform); }
			catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
			session.Start(scene);
			session.RunAll(Console.In);
			return 0;
		}
	}
}
