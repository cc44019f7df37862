/*
 * Builds the HomeBase scene in code: Register hands Build to Engine as "HomeBase", together with
 * the win-screen prefab builder and the animal prefabs. Build makes the container with
 * HomebaseMain, then the camera, sounds and cabin, then the mail and map, then the loading screen,
 * store and goal display, wiring each part into the scripts' fields. Order matters: the cabin's
 * map button exists before BuildMap takes it, and gui.mapGUIManager is set before the goal display
 * is handed to it. Depth goes by z, nearer the camera at -10: cabin 5, fade -1, letter -2, map -3,
 * map UI -4, back button -5, loading -6, goals -7.
 */
using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// HomeBase: the cabin (fireplace, picture frame, shelf, trophy, Jack's bubble, the animals, the mailbox), the
	/// world map with its level details, the mail letter, the back button, the loading screen the camera moves to
	/// (x 10), the store and the goal display. Everything lives under "HomebaseContainer". The camera sees 2 units
	/// high, the scale the scripts' moves are made for (the back button slides 1 unit, the letter from y -2.5 to -0.2).
	/// Buttons are named after the message they send; menu pages: cabin 1, map 2, zoomed world 3, mail 6.
	/// </summary>
	static class HomeBaseScene
	{
		/// <summary>
		/// Menu page numbers given to SceneKit.Button as validMenuIndex; Locked is used only by the
		/// win screen, and BackToHome passes -1 directly instead.
		/// </summary>
		const int Cabin = 1, MapPage = 2, Zoomed = 3, MailPage = 6, Locked = -2;

		public static void Register()
		{
			Engine.RegisterScene("HomeBase", Build);
			Engine.RegisterPrefab("HomeBase/WinScreen", WinScreenPrefab);
			AnimalPrefabs.Register();
		}

		static void Build()
		{
			// GoalsKit.Build walks up from its parent looking for this exact name, and when it
			// finds it the goal button answers on the map page (2) instead of 1.
			GameObject container = new GameObject("HomebaseContainer");
			Transform c = container.transform;
			HomebaseMain main = container.AddComponent<HomebaseMain>();
			main.homeBaseContainer = container;

			Camera cam = K.Add<Camera>("Main Camera", c, 0, 0, -10);
			cam.tag = "MainCamera";
			cam.orthographic = true;
			cam.orthographicSize = 1;
			cam.cullingMask = -1;
			main.sceneCam = cam;
			main.mainAudioListener = cam.gameObject.AddComponent<AudioListener>();

			HomeBaseSounds sounds = K.Add<HomeBaseSounds>("HomeBaseSounds", c, 0, 0);
			sounds.homeBaseAmbiance = K.Asset<AudioClip>("Audio/homebase_ambiance");
			sounds.homeBaseFireplace = K.Asset<AudioClip>("Audio/homebase_fireplace");
			sounds.mapOpen = K.Asset<AudioClip>("Audio/map_open");
			sounds.mapClose = K.Asset<AudioClip>("Audio/map_close");
			sounds.uiClick = K.Asset<AudioClip>("Audio/ui_click");
			sounds.mailOpen = K.Asset<AudioClip>("Audio/mail_open");
			sounds.mailClose = K.Asset<AudioClip>("Audio/mail_close");
			sounds.doorBellMail = K.Asset<AudioClip>("Audio/doorbell_mail");
			sounds.fireWoosh = K.Asset<AudioClip>("Audio/fire_woosh");
			sounds.pop = K.Asset<AudioClip>("Audio/pop");

			// The cabin.
			K.Plane("CabinBackground", c, 0, 0, 5).transform.localScale = new Vector3(2.7f, 2, 1);
			// Buttons here pass their own collider sizes because SceneKit's defaults of 24 by 12
			// suit the 150-unit main camera, not this 2-unit view. The fireplace sends
			// FireplaceClicked to the container, so HomebaseMain receives it.
			GameObject fireplace = K.Button("FireplaceClicked", c, 0, 0.1f, container, "FireplaceClicked", Cabin, 0.5f, 0.4f).gameObject;
			main.fire = K.Add<ParticleEmitter>("Fire", fireplace.transform, 0, -0.1f);
			main.fire.maxEnergy = 1.5f;
			main.fireBurst = K.Add<ParticleEmitter>("FireBurst", fireplace.transform, 0, -0.1f);
			main.fireBurst.emit = false;
			main.pictureFrame = K.Button("PictureClicked", c, 0.7f, 0.55f, container, "PictureClicked", Cabin, 0.3f, 0.3f).gameObject;
			main.picture = K.Sprite("Picture", main.pictureFrame.transform, 0, 0, -0.01f);
			main.picture.Collection = AnimalPrefabs.Sprites("picture_jack", "picture_ranger", "picture_jill", "picture_buck", "picture_forest");
			main.trophy = K.Plane("Trophy", c, 0.35f, 0.45f).gameObject;
			main.cabinet = K.Add<Cabinet>("Cabinet", c, 1.05f, 0);
			// Eight items stack down the cabinet 0.13 apart, from y 0.45 to 0.45 - 0.13 * 7 =
			// -0.46, and Plane loads "Blank/" plus each name, so each gets its own material.
			string[] shelf = { "SyrupPecan", "SyrupMaple", "SyrupCayenne", "SyrupBlueSpruce", "BeardSpeedUp", "BeardGameOver", "BeardMultiCut", "BeardLessTime" };
			for (int i = 0; i < shelf.Length; i++)
				K.Plane(shelf[i], main.cabinet.transform, 0, 0.45f - 0.13f * i);	// each shows while owned
			K.Plane("IntroBubble", c, -0.45f, 0.45f).gameObject.AddComponent<IntroBubble>();
			GameObject jack = K.Plane("Jack", c, -0.6f, -0.2f).gameObject;
			jack.AddComponent<JackLineSetter>().bubbleTextMesh = K.Text("JackBubble", jack.transform, 0.1f, 0.4f, "");

			main.animalManager = K.Add<AnimalManager>("Animals", c, 0, -0.6f);
			Transform animals = main.animalManager.transform;
			// Positions are local to Animals at y -0.6, so the three stand along y -0.6 at x -0.9,
			// -0.3 and 0.4.
			AnimalPrefabs.Cabin("Rabbit", animals, -0.9f, 0);
			AnimalPrefabs.Cabin("Fox", animals, -0.3f, 0);
			AnimalPrefabs.Cabin("Owl", animals, 0.4f, 0);
			main.animalManager.gameObject.AddComponent<HomeBaseAnimalAnnoyer>().animalManager = main.animalManager;

			K.Add<SwipeDetection>("SwipeDetection", c, 0, 0);
			K.Plane("FadePlane", c, 0, 0, -1).gameObject.AddComponent<FadePlane>();

			HomebaseGUIManager gui = K.Add<HomebaseGUIManager>("HomebaseGUI", c, 0, 0);
			// Parented to the container rather than the GUI object, at z -6 so it covers all but
			// the goal display, and it starts disabled.
			gui.loadingPlane = K.Plane("LoadingPlane", c, 0, 0, -6);
			gui.loadingPlane.enabled = false;
			GameObject mapInCabin = K.Button("map", c, -0.95f, 0.45f, gui.gameObject, "map", Cabin, 0.4f, 0.3f).gameObject;
			K.Button("exit", c, -1.2f, 0.88f, gui.gameObject, "exit", Cabin, 0.2f, 0.15f);
			main.backToHome = K.Button("BackToHome", c, 1.15f, 0.88f, container, "BackToHome", -1, 0.25f, 0.15f);
			// Vector3.back is (0, 0, -1), so this moves the button from z 0 to -5.
			main.backToHome.transform.localPosition += Vector3.back * 5;

			BuildMail(c, main);
			gui.mapGUIManager = BuildMap(c, main, gui, mapInCabin);

			// The game loading screen, off to the right where StartGame moves the camera.
			main.gameLoadingScreen = K.Add<GameLoadingScreen>("GameLoadingScreen", c, 10, 0);
			Transform ls = main.gameLoadingScreen.transform;
			K.Plane("LoadingBackground", ls, 0, 0, 1);
			main.gameLoadingScreen.levelNameText = K.Text("LevelName", ls, 0, 0.3f, "");
			main.gameLoadingScreen.itemsText = K.Text("Items", ls, 0, -0.2f, "");
			main.loadingScreenMinWait = 1f;

			main.winScreenPrefab = (GameObject)Resources.Load("HomeBase/WinScreen");

			// The store and the cabin share one Cabinet, the one holding the shelf items.
			StoreManager store = StoreKit.Build(c, true);
			store.cabinet = main.cabinet;
			// Its goal button therefore answers on the map page, and the display is then shared
			// with the map GUI that BuildMap already set on gui.
			main.goalSystemDisplay = GoalsKit.Build(c);
			gui.mapGUIManager.goalSystemDisplay = main.goalSystemDisplay;
		}

		// The mailbox in the cabin (the "OpenMail" button, its glow and arrival animation) and the letter that slides up.
		static void BuildMail(Transform c, HomebaseMain main)
		{
			MailManager mail = K.Add<MailManager>("Mail", c, 0, 0);
			GameObject t = mail.gameObject;
			// OpenMail works on the cabin page while the letter's buttons below work on the mail
			// page, and all of them target the MailManager object.
			mail.mailIcon = K.Button("OpenMail", c, 1.1f, -0.45f, t, "OpenMail", Cabin, 0.25f, 0.25f).gameObject;
			mail.mailIconGlow = K.Plane("MailGlow", mail.mailIcon.transform, 0, 0, 0.01f).gameObject;
			mail.mailIconAnimated = K.Plane("MailArrival", mail.mailIcon.transform, 0, 0, -0.01f).gameObject;
			AnimationClip arrival = K.Asset<AnimationClip>("Animations/mail_arrival");
			arrival.length = 2.5f;
			mail.mailIconAnimated.AddComponent<Animation>().clip = arrival;
			HomeBaseAccel accel = K.Add<HomeBaseAccel>("HomeBaseAccel", c, 0, 0);
			accel.mailbox = mail.mailIcon.transform;
			main.homeBaseAccel = accel;

			// With the view spanning y -1 to 1, the letter's centre at -2.5 starts 1.5 units below
			// the bottom edge.
			mail.mailMain = K.Plane("Letter", c, 0, -2.5f, -2).gameObject;
			Transform l = mail.mailMain.transform;
			mail.textHeader = K.Text("To", l, -0.6f, 0.6f, "");
			mail.textBody = K.Text("Body", l, -0.6f, 0.4f, "");
			mail.textSigned = K.Text("Signed", l, 0.3f, -0.4f, "");
			mail.pageInfo = K.Text("PageInfo", l, 0, -0.65f, "");
			mail.letterIcon = K.Sprite("LetterIcon", l, 0.6f, 0.55f, -0.01f);
			mail.letterIcon.Collection = AnimalPrefabs.Sprites("icon_badge", "icon_heart", "icon_acorn", "icon_photo");
			mail.arrowLeft = K.Button("PreviousLetter", l, -0.9f, -0.6f, t, "PreviousLetter", MailPage, 0.2f, 0.2f).gameObject;
			mail.arrowRight = K.Button("NextLetter", l, 0.9f, -0.6f, t, "NextLetter", MailPage, 0.2f, 0.2f).gameObject;
			K.Button("CloseMail", l, 0.9f, 0.6f, t, "CloseMail", MailPage, 0.2f, 0.2f);
		}

		// The map: world overview (ZoomWorld buttons), one view per world (SelectWorld buttons), the level details
		// panel with the play button, and the map UI that slides in (close and unzoom).
		static MapGUIManager BuildMap(Transform c, HomebaseMain main, HomebaseGUIManager gui, GameObject mapInCabin)
		{
			// Created on the container at z -3, then reparented to the map root below;
			// Transform.parent keeps the world position, so its local position becomes (0.6,
			// -0.35, 0) under MapRoot at z -3.
			LevelDetailsMap details = K.Add<LevelDetailsMap>("LevelDetails", c, 0.6f, -0.35f, -3);
			MapGUIManager mapGui = K.Add<MapGUIManager>("MapGUI", c, 0, 0);
			GameObject t = mapGui.gameObject;
			Map map = K.Add<Map>("Map", c, 0, 0);
			map.mapGUIManager = mapGui;
			map.levelDetailsMap = details;
			map.mapInCabin = mapInCabin;
			mapGui.map = map;
			mapGui.homebaseGUIManager = gui;

			map.mapRoot = K.Obj("MapRoot", c, 0, 0, -3);
			Transform r = map.mapRoot.transform;
			K.Plane("MapBackground", r, 0, 0, 0.5f).transform.localScale = new Vector3(2.7f, 2, 1);
			map.overview = K.Obj("Overview", r, 0, 0);
			map.worldButtons = new tk2dButton[4];
			map.worldViews = new GameObject[4];
			// Level count per world, 28 buttons in all; level l sits at x -1.1 + 0.22 (l - 1), so
			// level 10 lands at 0.88.
			int[] levels = { 7, 10, 10, 1 };
			for (int w = 1; w <= 4; w++)
			{
				// World buttons sit on the overview 0.6 apart from x -0.9 to 0.9 and work on the
				// map page, while level buttons work on the zoomed page; all target MapGUIManager
				// and send their own names.
				map.worldButtons[w - 1] = K.Button("ZoomWorld" + w, map.overview.transform, -0.9f + 0.6f * (w - 1), 0.3f, t, "ZoomWorld" + w, MapPage, 0.4f, 0.4f);
				map.worldViews[w - 1] = K.Obj("World" + w, r, 0, 0);
				for (int l = 1; l <= levels[w - 1]; l++)
					K.Button("SelectWorld" + w + "Level" + l, map.worldViews[w - 1].transform, -1.1f + 0.22f * (l - 1), 0.45f, t, "SelectWorld" + w + "Level" + l, Zoomed, 0.18f, 0.18f);
			}

			details.transform.parent = r;
			Transform d = details.transform;
			details.levelNameText = K.Text("LevelName", d, 0, 0.35f, "");
			details.levelDescriptionText = K.Text("LevelDescription", d, 0, 0.22f, "");
			details.highScoreText = K.Text("HighScore", d, 0, 0.05f, "");
			details.nextAwardParent = K.Obj("NextAward", d, 0, -0.1f).transform;
			details.scoreToNextAward = K.Text("ScoreToNextAward", details.nextAwardParent, 0, 0, "");
			details.smallRibbon = K.Sprite("Ribbon", details.nextAwardParent, 0.25f, 0);
			details.smallRibbon.Collection = AnimalPrefabs.Sprites("medalTag_deactivated", "medalTag_bronze", "medalTag_silver", "medalTag_gold", "medalTag_plaidinum");
			details.animalPicturePlaceholder = K.Obj("AnimalPlaceholder", d, -0.45f, 0).transform;
			details.animalList = details.gameObject.AddComponent<AnimalSummaryList>();
			AnimalPrefabs.FillSummaryList(details.animalList);
			details.playButton = mapGui.playButton = K.Button("PlayCurrentLevel", d, 0.35f, -0.3f, t, "PlayCurrentLevel", Zoomed, 0.3f, 0.15f).gameObject;
			details.gcButton = K.Button("GameCenterForLevel", d, -0.35f, -0.3f, t, "GameCenterForLevel", Zoomed, 0.15f, 0.15f).gameObject;

			// The map UI, on screen here; HomebaseMain.Start parks it at mapUIOffscreenPos.
			main.mapUI = K.Obj("MapUI", c, 0, -0.85f, -4);
			// Offscreen it keeps the same x and z, only 0.65 lower than its on-screen y of -0.85.
			main.mapUIOffscreenPos = new Vector3(0, -1.5f, -4);
			K.Button("closemap", main.mapUI.transform, -1.1f, 0, t, "closemap", MapPage, 0.25f, 0.15f);
			K.Button("UnZoomMap", main.mapUI.transform, -0.8f, 0, t, "UnZoomMap", Zoomed, 0.25f, 0.15f);
			return mapGui;
		}

		// Shown over the cabin on the first return after the game is beaten: a full-screen button on the locked
		// menu page, with its dark plane.
		static GameObject WinScreenPrefab()
		{
			// No parent and no target yet; the 2.7 by 2 collider matches the cabin background's
			// scale, covering the view.
			GameObject go = K.Button("WinScreen", null, 0, 0, null, "", Locked, 2.7f, 2).gameObject;
			// The button can only target its own object once that object exists, so the target is
			// set after creation.
			go.GetComponent<tk2dButton>().targetObject = go;
			WinScreen win = go.AddComponent<WinScreen>();
			win.fadePlane = K.Plane("WinFade", go.transform, 0, 0, 0.5f).gameObject;
			K.Text("WinText", go.transform, 0, 0.2f, "THE FOREST IS BEATEN!");
			K.Plane("WinTrophy", go.transform, 0, -0.3f);
			return go;
		}
	}
}
