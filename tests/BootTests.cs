/*
 * Boots from LoaderScreen on a throwaway prefs file, then checks the host's output and the live
 * scene: loading must end on the title screen with its main buttons up.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	[Fact]
	public void BootChainReachesTitleScreenWithMainButtons()
	{
		string prefs = Path.GetTempFileName();
		try
		{
			StringWriter output = new StringWriter();
			HostSession host = new HostSession(output, prefs);
			host.Start("LoaderScreen");
			host.Run("wait 5");

			Assert.Equal("TitleScreen", Application.loadedLevelName);
			string log = output.ToString();
			// A missing scene gives -1, so the ordered check below also fails when a scene never
			// loaded; the whole log becomes the failure message.
			int loader = log.IndexOf("Loaded scene LoaderScreen"), logo = log.IndexOf("Loaded scene LogoScene"), titleScene = log.IndexOf("Loaded scene TitleScreen");
			Assert.True(loader >= 0 && loader < logo && logo < titleScene, log);
			GameObject buttons = GameObject.Find("MainButtons");
			Assert.True(buttons != null && buttons.activeInHierarchy);
			Assert.True(GameObject.Find("PlayButton") != null && GameObject.Find("ShelfTab") != null);
			Assert.Equal(0, tk2dButton.currentMenuIndex);
		}
		finally
		{
			File.Delete(prefs);
		}
	}
}
