/*
 * Drives the title screen, its dialogs and the storyboards through host sessions and checks the
 * scenes loaded, the prefs saved and the objects shown. The local Run seeds prefs in a short form
 * and lets one second of frames pass before each body. Several tests end on
 * tk2dButton.currentMenuIndex, which the title sets per dialog: 0 with none open, 1 for settings,
 * 4 for cutscenes. Storyboard timing is checked by running frames at 60 a second against each
 * board's known advance time.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Session;

public class TitleTests
{
	// A session on its own prefs file seeded with int keys set to 1 (or "key=value"), started at scene.
	static void Run(string scene, string[] prefs, Action<HostSession, StringWriter> body)
	{
		// "StoryboardWatched1" becomes int StoryboardWatched1 = 1, and "numTimesUntilShowRating=5"
		// becomes int numTimesUntilShowRating = 5; every seeded key is an int.
		Session.Run(scene, Array.ConvertAll(prefs, p => "int\t" + (p.Contains("=") ? p.Replace("=", "\t") : p + "\t1")), (host, output) =>
		{
			host.Run("wait 1");
			body(host, output);
		});
	}

	static string Text(string name)
	{
		// Title texts are tk2d text meshes; the version label is a plain TextMesh and is read
		// separately.
		return GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
	}

	[Fact]
	public void SettingsShowVersionAndToggleMusicAndSound()
	{
		Run("TitleScreen", new string[0], (host, output) =>
		{
			Do(host, "press SettingsButton", "wait 0.5");
			Assert.Equal("SETTINGS", Text("_Title"));
			Assert.Equal("Version: 1.5.5", GameObject.Find("Version").GetComponent<TextMesh>().text);
			AudioSource music = AudioManager.Singleton.GetAudioSourceByName("Jack Lumber Music");
			Assert.True(music.isPlaying);

			Do(host, "press MusicButton", "press SoundButton");
			// Reading with a default of 1 makes a missing key fail the check, so 0 must have been
			// written.
			Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled", 1));
			Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled", 1));
			Assert.False(music.isPlaying);
			// An off button is tinted with red 0.8 and an on button with red near 0.247.
			Assert.Equal(0.8f, GameObject.Find("MusicButton").GetComponent<tk2dSprite>().color.r, 3);

			Do(host, "press MusicButton");
			Assert.True(music.isPlaying);
			Assert.Equal(0.24705882f, GameObject.Find("MusicButton").GetComponent<tk2dSprite>().color.r, 3);
			Do(host, "press SettingsCloseButton", "wait 0.5");
			Assert.False(TitleScreenDialog.Instance.IsOpen);
			Assert.Equal(0, tk2dButton.currentMenuIndex);
		});
	}

	[Fact]
	public void ResetDataKeepsLaunchCountersAndReloadsTitle()
	{
		Run("TitleScreen", new[] { "versionOneNumTimesLaunched=3", "StoryboardWatched1", "numTimesUntilShowRating=5" }, (host, output) =>
		{
			Do(host, "press SettingsButton", "wait 0.5", "press ResetButton", "wait 0.5");
			Assert.Equal("RESET DATA?", Text("_Title"));
			Do(host, "press ResetNoButton", "wait 0.5");
			// Declining the reset returns to settings rather than closing the dialog.
			Assert.Equal(1, tk2dButton.currentMenuIndex);
			Assert.NotNull(GameObject.Find("MusicButton"));

			Do(host, "press ResetButton", "press ResetYesButton", "wait 1");
			Assert.Equal(LoaderIntermediate.LoadSceneTypes.TitleScreen, GlobalStorage.Instance.LoadSceneType);
			// Split gives one more part than there are occurrences, so this counts two loads: the
			// first start and the reload after the reset.
			Assert.Equal(2, output.ToString().Split("Loaded scene TitleScreen").Length - 1);
			Assert.Equal(0, PlayerPrefs.GetInt("StoryboardWatched1"));
			Assert.Equal(3, PlayerPrefs.GetInt("versionOneNumTimesLaunched"));
			// The launch counter survives the reset, the watched storyboard is cleared, and the
			// rating counter is set to 20 rather than kept at 5.
			Assert.Equal(20, PlayerPrefs.GetInt("numTimesUntilShowRating"));
		});
	}

	[Fact]
	public void CreditsRollFasterWhileHeldThenThankAndCloseOnTap()
	{
		Run("TitleScreen", new string[0], (host, output) =>
		{
			Do(host, "press CreditsButton", "wait 1");
			Assert.Equal("DESIGN AND PROGRAMMING", GameObject.Find("_CreditMover").transform.GetChild(0).GetComponent<tk2dTextMesh>().text);
			Do(host, "swipe 100 700 100 700 9");	// held 9 s: at three times 7 units a second the roll is through
			Assert.Equal("THANKS FOR PLAYING!", Text("CreditsHeader(Clone)"));
			// Finishing the roll completes the credits achievement.
			Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressCredits"));
			Do(host, "tap 100 700", "wait 0.5");
			Assert.False(TitleScreenDialog.Instance.IsOpen);
			Assert.Equal(0, tk2dButton.currentMenuIndex);
		});
	}

	[Fact]
	public void CreditsCheatUnlocksEveryLevelOnTheTwentyFirstTap()
	{
		Run("TitleScreen", new string[0], (host, output) =>
		{
			Do(host, "press CutscenesButton", "wait 0.5", "press CutscenesCloseButton", "wait 0.5");
			Do(host, "press CreditsButton", "wait 0.5");
			for (int i = 0; i < 20; i++)
				host.Run("tap 512 640");
			// Twenty taps only count. The twenty-first resets the counter and unlocks everything,
			// marking storyboard 5 watched and giving W3L9 a record of 1000.
			Assert.Equal(20, PlayerPrefs.GetInt("numTimesCheatPressed"));
			Do(host, "tap 512 640");
			Assert.Equal(0, PlayerPrefs.GetInt("numTimesCheatPressed"));
			Assert.Equal(1, PlayerPrefs.GetInt("StoryboardWatched5"));
			Assert.Equal(1000, PlayerPrefs.GetInt("LevelRecordW3L9"));
			// The cutscenes locked on the first opening show their titles and play on the next.
			Do(host, "press CreditsCloseButton", "wait 0.5", "press CutscenesButton", "wait 0.5");
			Assert.Equal("CUTSCENE 5", GameObject.Find("CutscenesPage").transform.Find("Cutscene5/Title").GetComponent<tk2dTextMesh>().text);
			Do(host, "press Cutscene5", "wait 1");
			Assert.Contains("Loaded scene Storyboard5", output.ToString());
		});
	}

	[Fact]
	public void CutscenesLockedUntilWatchedAndRewatchReturnsToList()
	{
		Run("TitleScreen", new[] { "StoryboardWatched1" }, (host, output) =>
		{
			Do(host, "press CutscenesButton", "wait 0.5");
			Transform list = GameObject.Find("CutscenesPage").transform;
			Assert.Equal("LOCKED", list.Find("Cutscene2/Title").GetComponent<tk2dTextMesh>().text);
			Assert.NotEqual("LOCKED", list.Find("Cutscene1/Title").GetComponent<tk2dTextMesh>().text);
			// A locked cutscene ignores the press, and the title stays loaded.
			Do(host, "press Cutscene2", "wait 0.5");
			Assert.Equal("TitleScreen", Application.loadedLevelName);

			// Twenty seconds cover the whole storyboard. After it, the title reloads with the
			// cutscenes dialog open again.
			Do(host, "press Cutscene1", "wait 20");
			Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressRewatchCutscene"));
			Assert.Contains("Loaded scene Storyboard1", output.ToString());
			Assert.Equal("TitleScreen", Application.loadedLevelName);
			Assert.True(TitleScreenDialog.Instance.IsOpen);
			Assert.Equal("CUTSCENES", Text("_Title"));
			Assert.Equal(4, tk2dButton.currentMenuIndex);
		});
	}

	[Fact]
	public void GiftSocialTreesShelfEscapeAndExit()
	{
		Run("TitleScreen", new string[0], (host, output) =>
		{
			// Yes opens the gift link; No only closes the dialog.
			Do(host, "press GiftButton", "wait 0.5", "press GiftYesButton", "wait 0.5");
			Assert.Contains("OpenURL https://play.google.com/", output.ToString());
			Do(host, "press GiftButton", "wait 0.5", "press GiftNoButton", "wait 0.5");
			Assert.False(TitleScreenDialog.Instance.IsOpen);

			// The first social link is not opened within 0.9 s of its press but is opened by 1.1
			// s, so links open after a delay rather than on the press.
			Do(host, "press SocialButton", "wait 0.5", "press FacebookButton", "wait 0.9");
			Assert.DoesNotContain("facebook.com", output.ToString());
			Do(host, "wait 0.2", "press TwitterButton", "wait 1.1");
			Assert.Contains("OpenURL http://facebook.com/", output.ToString());
			Assert.Contains("OpenURL http://twitter.com/", output.ToString());

			ParticleSystem logs = GameObject.Find("LogParticles").GetComponent<ParticleSystem>();
			bool playing = logs.isPlaying;
			Do(host, "key Escape", "press BuckSignButton");
			// The sign press flips the log particles from whatever state they were in.
			Assert.NotEqual(playing, logs.isPlaying);

			Do(host, "press ShelfTab", "wait 0.5");
			// Opening the shelf lowers its tab from 14 to -20 and moves the shelf to -37; closing
			// returns the tab to 14.
			Assert.Equal(-20f, GameObject.Find("ShelfTab").transform.localPosition.y, 2);
			Assert.Equal(-37f, GameObject.Find("Shelf").transform.localPosition.y, 2);
			Do(host, "press CloseShelfButton", "wait 0.5");
			Assert.Equal(14f, GameObject.Find("ShelfTab").transform.localPosition.y, 2);

			// Escape unwinds one layer per press: the open dialog first, then the shelf. Only a
			// third press stops the host.
			Do(host, "press ShelfTab", "press SettingsButton", "wait 0.5", "key Escape", "wait 0.5");
			Assert.False(TitleScreenDialog.Instance.IsOpen);
			Do(host, "key Escape", "wait 0.5");
			Assert.Equal(14f, GameObject.Find("ShelfTab").transform.localPosition.y, 2);
			Assert.False(host.Stopped);
			Do(host, "key Escape");
			Assert.True(host.Stopped);

			// After a fresh start, the exit button stops the host as well.
			host.Start("TitleScreen");
			Do(host, "wait 0.5", "press ExitButton");
			Assert.True(host.Stopped);
		});
	}

	[Fact]
	public void StartPlaysFirstUnwatchedStoryboardOrGoesToHomeBase()
	{
		Run("TitleScreen", new string[0], (host, output) =>
		{
			// With nothing watched, play starts storyboard 1 and records the cabin as the scene to
			// load after it.
			Do(host, "press PlayButton", "wait 0.5");
			Assert.Equal("Storyboard1", Application.loadedLevelName);
			Assert.Equal(LoaderIntermediate.LoadSceneTypes.HomeBase, GlobalStorage.Instance.AfterStoryboardSceneType);
		});
		Run("TitleScreen", new[] { "StoryboardWatched1", "StoryboardWatched2", "StoryboardWatched3", "StoryboardWatched4" }, (host, output) =>
		{
			// With storyboards 1 to 4 watched, play goes straight to the cabin without loading any
			// storyboard.
			AudioSource music = AudioManager.Singleton.GetAudioSourceByName("Jack Lumber Music");
			Do(host, "press PlayButton", "wait 0.5");
			Assert.Equal(LoaderIntermediate.LoadSceneTypes.HomeBase, GlobalStorage.Instance.LoadSceneType);
			Assert.Contains("HomeBase", output.ToString());
			Assert.DoesNotContain("Loaded scene Storyboard", output.ToString());
			// The cabin fades the title music out and plays its own.
			WaitFor(host, () => Application.loadedLevelName == "HomeBase", "the cabin");
			host.Run("wait 3");
			// Within 3 s of the cabin loading, the title music has stopped.
			Assert.False(music.isPlaying);
		});
	}

	// Each storyboard ends 0.85 s after the advance past its last slide: (slides, seconds from load to that advance).
	[Theory]
	[InlineData(1, 12, 18.75f)]
	[InlineData(2, 7, 17.5f)]
	[InlineData(3, 7, 33.75f)]
	[InlineData(4, 8, 27.85f)]
	[InlineData(5, 11, 43.3f)]
	public void StoryboardRunsItsSlidesThenMarksWatchedAndLoadsNext(int n, int slides, float lastAdvance)
	{
		Run("Storyboard" + n, new string[0], (host, output) =>
		{
			SB sb = (SB)UnityEngine.Object.FindObjectOfType(typeof(SB));
			// Only storyboard 1 checks a fade. With slide 3 at 3.3 s, slide 4 fades from 5.8 s to
			// 7.3 s, so it is part way in at about 7 s and fully opaque by 8.5 s.
			if (n == 1)
			{
				// Slide 4 starts transparent at slide 3 (3.3 s) and is faded in by ColorTo after 2.5 s, over 1.5 s.
				Do(host, "wait 6");
				Assert.InRange(sb.storyboardRenderers[4].material.color.a, 0.1f, 0.9f);
				Do(host, "wait 1.5");
				Assert.Equal(1f, sb.storyboardRenderers[4].material.color.a);
			}
			// Time.time already counts the opening wait, so this runs to 0.1 s before the last
			// advance. For storyboard 2, with about 1 s gone, that is (17.5 - 1 - 0.1) * 60 = 984
			// frames.
			host.Frames((int)((lastAdvance - Time.time - 0.1f) * 60));
			Assert.Equal(slides - 1, sb.slideNum);
			// At 0.7 s after the advance the board is not yet marked watched; at 1.0 s it is, so
			// the 0.85 s end falls between them.
			host.Run("wait 0.8");
			Assert.Equal(0, PlayerPrefs.GetInt("StoryboardWatched" + n));
			host.Run("wait 0.3");
			Assert.Equal(1, PlayerPrefs.GetInt("StoryboardWatched" + n));
			Assert.Equal(LoaderIntermediate.LoadSceneTypes.HomeBase, GlobalStorage.Instance.LoadSceneType);
		});
	}

	[Fact]
	public void StoryboardSkipsOnASecondTapWhileTheHintShows()
	{
		Run("Storyboard3", new string[0], (host, output) =>
		{
			Renderer hint = GameObject.Find("TapToSkip").GetComponent<Renderer>();
			// The skip hint stays hidden until a first tap shows it. A second tap while it shows
			// skips the board, which ends, marked watched, between 0.8 and 1.0 s later.
			Assert.False(hint.enabled);
			Do(host, "tap 500 400");
			Assert.True(hint.enabled);
			Assert.Equal("TAP AGAIN TO SKIP...", Text("TapToSkip"));
			Do(host, "tap 500 400", "wait 0.8");
			Assert.Equal(0, PlayerPrefs.GetInt("StoryboardWatched3"));
			Do(host, "wait 0.2");
			Assert.Equal(1, PlayerPrefs.GetInt("StoryboardWatched3"));
		});
	}
}
