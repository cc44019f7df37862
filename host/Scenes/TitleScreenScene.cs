/*
 * Registers the TitleScreen builder and the two credits text prefabs. Build lays out the camera,
 * title sounds, background, logo and log particles, then the main buttons and the shelf, creates
 * the fade plane and passes it to BuildDialog, which stacks the settings, reset, credits,
 * cutscene, gift and social pages under one dialog panel. ScoreBoardKit then adds the Scoreloop
 * button and the achievement board. Scripts are wired through the fields set here: TitleScreen
 * gets buttons and sprites from the main menu and the settings page, and each page script gets its
 * own buttons and texts.
 */
using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// TitleScreen: the main buttons and the shelf, the sliding dialog with its pages (settings with the reset
	/// confirm, credits, cutscenes, gift, social), the fade plane and the title sounds. Every button sends
	/// ButtonHit(message) to the TitleScreen object on the menu page (TitleScreen.Pages) it belongs to.
	/// </summary>
	static class TitleScreenScene
	{
		/// <summary>
		/// K.Button's last argument is one of these pages; the reset confirm buttons use ResetData
		/// even though they live inside the settings page.
		/// </summary>
		const int Main = 0, Settings = 1, Credits = 2, ResetData = 3, Cutscenes = 4, Gift = 5, Social = 6;

		public static void Register()
		{
			Engine.RegisterScene("TitleScreen", Build);
			// Registered along with the scene, under the paths BuildDialog passes to
			// Resources.Load; both are the same empty text, told apart only by name.
			Engine.RegisterPrefab("TitleScreen/CreditsHeader", () => CreditsText("CreditsHeader"));
			Engine.RegisterPrefab("TitleScreen/CreditsSection", () => CreditsText("CreditsSection"));
		}

		static GameObject CreditsText(string name)
		{
			return K.Text(name, null, 0, 0, "").gameObject;
		}

		static void Build()
		{
			K.MainCamera();
			TitleScreen title = K.Add<TitleScreen>("TitleScreen", null, 0, 0);
			GameObject t = title.gameObject;

			TitleSounds sounds = K.Add<TitleSounds>("TitleSounds", null, 0, 0);
			sounds.titleMusic = K.Asset<AudioClip>("Audio/Jack Lumber Music");	// HomebaseMain fades it by this name
			sounds.uiClick = K.Asset<AudioClip>("Audio/ui_click");
			sounds.uiOpen = K.Asset<AudioClip>("Audio/ui_open");
			sounds.uiClose = K.Asset<AudioClip>("Audio/ui_close");
			sounds.jackAwNuts = K.Asset<AudioClip>("Audio/jack_aw_nuts");
			sounds.jackAlright = K.Asset<AudioClip>("Audio/jack_alright");
			sounds.jackLumberVO = K.Asset<AudioClip>("Audio/jack_lumber_vo");

			// Depths by z: background 20, particles 10, logo 5, main buttons -1, fade -1.5, dialog
			// -2, more games -3, achievement backdrop -4.
			title.backgroundPlane = K.Plane("Background", null, 0, 0, 20).gameObject;
			title.logoParent = K.Obj("LogoParent", null, 0, 40, 5);
			K.Plane("Logo", title.logoParent.transform, 0, 0);
			title.psLogs = K.Add<ParticleSystem>("LogParticles", null, 0, 0, 10);

			// The main menu: play, the buck sign, the shelf with its tab, and the two buttons Start hides or Awake destroys.
			title.mainButtonsContainer = K.Obj("MainButtons", null, 0, 0, -1);
			Transform mb = title.mainButtonsContainer.transform;
			title.playButton = K.Button("PlayButton", mb, 0, -20, t, "Start", Main, 50, 20).gameObject;
			title.buckSignButton = K.Button("BuckSignButton", mb, -70, -30, t, "ToggleTrees", Main, 30, 30).gameObject;
			K.Button("ExitButton", mb, -80, 60, t, "Exit", Main);
			// ScoreBoardKit later adds a second button that sends GameCenter, ScoreloopButton, to
			// this same container.
			title.gcButton = K.Button("GameCenterButton", mb, 70, -45, t, "GameCenter", Main).gameObject;
			title.moreGamesButtonGo = K.Button("MoreGamesButton", mb, 70, -30, t, "MoreGames", Main).gameObject;
			title.shelfTab = K.Button("ShelfTab", mb, 80, 14, t, "OpenShelf", Main, 20, 10).gameObject;
			title.shelfParent = K.Obj("Shelf", mb, 0, -60);
			Transform shelf = title.shelfParent.transform;
			// Five buttons spaced 25 apart from x -60 to 40; the close button stands apart at 80.
			title.shelfButtons = new GameObject[] {
				K.Button("SettingsButton", shelf, -60, 0, t, "OpenSettings", Main, 20, 10).gameObject,
				K.Button("CreditsButton", shelf, -35, 0, t, "OpenCredits", Main, 20, 10).gameObject,
				K.Button("CutscenesButton", shelf, -10, 0, t, "OpenCutscenes", Main, 20, 10).gameObject,
				K.Button("GiftButton", shelf, 15, 0, t, "OpenGift", Main, 20, 10).gameObject,
				K.Button("SocialButton", shelf, 40, 0, t, "OpenSocial", Main, 20, 10).gameObject,
			};
			K.Button("CloseShelfButton", shelf, 80, 0, t, "CloseShelf", Main, 20, 10);

			title.moreGamesGo = K.Plane("MoreGames", null, 0, 0, -3).gameObject;
			title.moreGamesGo.SetActive(false);

			// Made before BuildDialog, which stores it on the dialog; at -1.5 it falls between the
			// main buttons and the dialog.
			GameObject fade = K.Plane("FadePlane", null, 0, 0, -1.5f).gameObject;
			fade.AddComponent<FadePlane>();

			BuildDialog(title, fade);
			// Has to come after the main-buttons container exists, since AchievementBoard parents
			// ScoreloopButton to title.mainButtonsContainer.
			ScoreBoardKit.AchievementBoard(title);
		}

		// The panel that slides in from the left; TitleScreenDialog hides every child named "...Page" in its Awake.
		static void BuildDialog(TitleScreen title, GameObject fadePlane)
		{
			GameObject t = title.gameObject;
			// The panel starts at x -140; every page sits at its origin, so all pages are stacked
			// in the same spot.
			TitleScreenDialog dialog = K.Add<TitleScreenDialog>("Dialog", null, -140, 0, -2);
			Transform d = dialog.transform;
			dialog.fadePlane = fadePlane;
			K.Plane("DialogBackground", d, 0, 0, 1);
			dialog.dialogTitle = K.Text("_Title", d, 0, 50, "");
			// An 80 by 12 box collider gives the title text an area that can be tapped.
			dialog.dialogTitle.gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 12, 1);

			// Settings, with the mobile and desktop layouts and the reset confirm.
			DialogSettings settings = K.Add<DialogSettings>("SettingsPage", d, 0, 0);
			dialog.settingsDialog = settings;
			Transform s = settings.transform;
			settings.mainParent = K.Obj("Main", s, 0, 0);
			Transform m = settings.mainParent.transform;
			settings.musicButton = K.Button("MusicButton", m, -30, 20, t, "ToggleMusic", Settings);
			settings.sfxButton = K.Button("SoundButton", m, 30, 20, t, "ToggleSound", Settings);
			settings.resetButton = K.Button("ResetButton", m, 0, -10, t, "OpenResetData", Settings, 40, 12);
			K.Button("SettingsCloseButton", m, 0, -35, t, "CloseDialog", Settings);
			settings.versionText = K.UnityText("Version", m, 0, -50, "");
			// TitleScreen keeps the sprites of both the mobile and the PC toggles; each pair sends
			// the same ToggleMusic and ToggleSound.
			title.musicButton = settings.musicButton.GetComponent<tk2dSprite>();
			title.soundButton = settings.sfxButton.GetComponent<tk2dSprite>();

			// Both layouts sit at the page's origin with matching button spots, each with its own
			// version text.
			settings.mainParentPC = K.Obj("MainPC", s, 0, 0);
			Transform pc = settings.mainParentPC.transform;
			title.musicButtonPC = K.Button("MusicButtonPC", pc, -30, 20, t, "ToggleMusic", Settings).GetComponent<tk2dSprite>();
			title.soundButtonPC = K.Button("SoundButtonPC", pc, 30, 20, t, "ToggleSound", Settings).GetComponent<tk2dSprite>();
			title.resolutionText = K.Text("ResolutionText", pc, 0, 0, "");
			title.fullscreenCheck = K.Sprite("FullscreenCheck", pc, -30, -15);
			settings.versionTextPC = K.UnityText("VersionPC", pc, 0, -50, "");

			settings.resetParent = K.Obj("Reset", s, 0, 0);
			Transform r = settings.resetParent.transform;
			settings.yeahButton = K.Button("ResetYesButton", r, -30, -20, t, "ConfirmResetGameData", ResetData);
			settings.nahButton = K.Button("ResetNoButton", r, 30, -20, t, "CloseResetData", ResetData);

			// Credits: the roll fades in at FadeIn and out at FadeOut; tapping "_Title" while it rolls is the cheat.
			DialogCredits credits = K.Add<DialogCredits>("CreditsPage", d, 0, 0);
			dialog.creditsDialog = credits;
			credits.titleScreen = title;
			// These resolve to the prefabs registered in Register.
			credits.prefabHeader = (GameObject)Resources.Load("TitleScreen/CreditsHeader");
			credits.prefabSection = (GameObject)Resources.Load("TitleScreen/CreditsSection");
			// FadeIn is 35 below the page's centre and FadeOut 35 above, so the roll crosses 70
			// units.
			credits.fadeInPos = K.Obj("FadeIn", credits.transform, 0, -35).transform;
			credits.fadeOutPos = K.Obj("FadeOut", credits.transform, 0, 35).transform;
			K.Button("CreditsCloseButton", credits.transform, 60, -50, t, "CloseDialog", Credits);
			// The cheat sits on the credits page and is handed that page.
			credits.gameObject.AddComponent<CreditsCheat>().credits = credits;

			// Cutscenes: five entries, each a button with a "Title" text and a "LockIcon".
			DialogCutscene cutscenes = K.Add<DialogCutscene>("CutscenesPage", d, 0, 0);
			dialog.cutsceneDialog = cutscenes;
			cutscenes.storyboards = new GameObject[5];
			// Entry i sits at x -60 + 30i, e.g. i = 2 gives 0, and sends Storyboard(i+1), matching
			// the names the storyboard scenes register under; labels count from 1, the array from
			// 0.
			for (int i = 0; i < 5; i++)
			{
				GameObject entry = K.Button("Cutscene" + (i + 1), cutscenes.transform, -60 + 30 * i, 10, t, "Storyboard" + (i + 1), Cutscenes, 25, 25).gameObject;
				K.Text("Title", entry.transform, 0, -16, "CUTSCENE " + (i + 1));
				// The lock icon sits half a unit in front of its entry.
				K.Plane("LockIcon", entry.transform, 0, 0, -0.5f);
				cutscenes.storyboards[i] = entry;
			}
			K.Button("CutscenesCloseButton", cutscenes.transform, 0, -40, t, "CloseDialog", Cutscenes);

			DialogGift gift = K.Add<DialogGift>("GiftPage", d, 0, 0);
			dialog.giftDialog = gift;
			// Same yes and no spots as the reset confirm: x -30 and 30 at y -20.
			gift.yeahButton = K.Button("GiftYesButton", gift.transform, -30, -20, t, "DoGiftApp", Gift);
			gift.nahButton = K.Button("GiftNoButton", gift.transform, 30, -20, t, "DeclineGiftApp", Gift);

			DialogSocial social = K.Add<DialogSocial>("SocialPage", d, 0, 0);
			dialog.socialDialog = social;
			// Facebook and Twitter sit 30 either side of centre, with the close button 40 below.
			social.facebookButton = K.Button("FacebookButton", social.transform, -30, 0, t, "FollowFacebook", Social);
			social.twitterButton = K.Button("TwitterButton", social.transform, 30, 0, t, "FollowTwitter", Social);
			K.Button("SocialCloseButton", social.transform, 0, -40, t, "CloseDialog", Social);
		}
	}
}
