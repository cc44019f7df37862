/*
 * Register sets up the scene, its music clip and the prefab builders; LogPrefabs and PopPrefabs
 * register the split-log, pop-up, check-mark and banner names that Build later loads with
 * Resources.Load. Build creates every object of a level from scratch and hands each manager the
 * shared pieces it needs: one above-line camera, one ScoreSystem, one LogsContainer, one DrawRoute
 * and one banner prefab each go to several owners. The steps are ordered so that every value
 * exists before a later line reads it back through another object, as with ic.drawer,
 * score.pauseBtnRenderer and level.levelSummary.
 */
using System.Collections.Generic;
using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// GameScene: a level from its first toss to its summary. Two log cameras sit at the origin looking along +z with
	/// a 34° field of view, which shows 4.076 x 3.057 units at depth 5 where the logs fly: "3DCamera" draws the logs
	/// above the swipe line (3DAboveLine, the camera RecordRoute reads the swipe through), "3DCameraBelowLine" the
	/// marked logs, split pieces and backgrounds. "UICamera" is orthographic, 2 units high, and draws the UI layer (HUD,
	/// summary) and the PauseMenu layer; the pause menu waits at y 5 and the summary at x 6 until they slide in.
	/// Summary buttons are named after the message they send and answer on menu page 1.
	/// </summary>
	static class GameSceneScene
	{
		/// <summary>
		/// Menu page given to every summary button through Button, so the store button and all
		/// three rows answer on the same page.
		/// </summary>
		const int Summary = 1;
		// The level a direct start plays (LevelManager.levelXMLName) when no level was chosen on the map.
		const string DefaultLevel = "W1L1";

		public static void Register()
		{
			Engine.RegisterScene("GameScene", Build);
			Engine.RegisterAsset("Audio/bg_w1", typeof(AudioClip));	// BackgroundMusic loads it without a type
			// Prefab builders are registered together with the scene, so Build's Resources.Load
			// calls for split logs, pop-ups and the banner find them.
			LogPrefabs.Register();
			ItemPrefabs.Register();
			PopPrefabs.Register();
			TutorialKit.Register();
		}

		/// <summary>
		/// NameToLayer gives -1 for an unknown name, and 1 &lt;&lt; -1 then becomes 1 &lt;&lt; 31,
		/// because C# keeps only the low five bits of an int shift count.
		/// </summary>
		static int Layer(string name) { return LayerMask.NameToLayer(name); }

		static void Build()
		{
			int ui = Layer("UI");
			// Draws only the logs above the line; the MainCamera tag makes Camera.main resolve to
			// it, and it also receives the scene's AudioListener.
			Camera logCam = LogCamera("3DCamera", 1 << Layer("3DAboveLine"));
			logCam.tag = "MainCamera";
			// Default is Unity's layer 0, so this mask is bit 0 plus the 3DBelowLine bit; << binds
			// tighter than |, so no parentheses are needed.
			Camera belowCam = LogCamera("3DCameraBelowLine", 1 << Layer("Default") | 1 << Layer("3DBelowLine"));
			// Orthographic size 1 is half the view height, so the UI camera sees y from -1 to 1.
			// The HUD therefore sits at y 0.85, and the pause menu at y 5 stays out of view.
			Camera uiCam = K.Add<Camera>("UICamera", null, 0, 0, -10);
			uiCam.orthographic = true;
			uiCam.orthographicSize = 1;
			uiCam.cullingMask = 1 << ui | 1 << Layer("PauseMenu");

			MainGameInitManager init = K.Add<MainGameInitManager>("MainGameInitManager", null, 0, 0);
			// All three cameras go to the init manager, and the above-line camera is also the
			// first camera used after the animatic.
			init.allCameras = new[] { logCam, belowCam, uiCam };
			init.audioListener = logCam.gameObject.AddComponent<AudioListener>();
			init.afterAnimaticFirstCamera = logCam;

			InteractionController ic = K.Add<InteractionController>("InteractionController", null, 0, 0);
			ic.uiCamera = uiCam;
			ic.camera3D = logCam;
			ic.camera3D2 = belowCam;
			// Both controllers exist because LogCamera adds one to every camera it makes; without
			// that, GetComponent would return null here.
			ic.cam3dCont = logCam.GetComponent<Camera3DController>();
			ic.cam3d2Cont = belowCam.GetComponent<Camera3DController>();
			ic.edgeTouchDetector = K.Add<EdgeTouchDetector>("EdgeTouchDetector", null, 0, 0);
			// One DrawRoute is shared by the init manager, the interaction controller and, further
			// down, the route recorder.
			init.drawRoute = ic.drawer = K.Add<DrawRoute>("DrawRoute", null, 0, 0);
			ic.drawer.lineMaterial = K.Asset<Material>("Materials/swipe_line");

			Sounds sounds = K.Add<Sounds>("Sounds", null, 0, 0);
			FillSounds(sounds);
			K.Add<BackgroundMusic>("BackgroundMusic", null, 0, 0);
			FrozenTimer timer = K.Add<FrozenTimer>("FrozenTimer", null, 0, 0);
			K.Plane("WhiteOut", null, 0, 0, 1).enabled = false;

			// The logs, the tosser, the swipe recorder and the axe that replays it.
			GameObject logs = new GameObject("LogsContainer");
			// The tosser throws with the above-line camera into LogsContainer, the same container
			// that the recorder and the axe mover receive below.
			LogTosser tosser = K.Add<LogTosser>("LogTosser", null, 0, 0);
			tosser.tossCamera = logCam;
			tosser.logsContainer = logs.transform;
			tosser.tossedObjects = Catalogue();
			// Loaded once here and later copied into VisualMessageManager's syrup banner, so both
			// use the same Banner prefab.
			tosser.tutorialBannerPrefab = (GameObject)Resources.Load("GameScene/Banner");
			ic.logTosser = tosser;

			// Built before the recorder, the axe mover and the level manager, which all take this
			// ScoreSystem; the summary panel later reads its pause button renderer.
			ScoreSystem score = Hud(ui);
			tosser.scoringSystem = tosser.scoreSystem = score;

			RecordRoute recorder = K.Add<RecordRoute>("InputRouteDemo", null, 0, 0);
			recorder.cameraToReadFrom = logCam;
			// Depth 5 is the plane in which the axe and the log zones lie, so a swipe point read
			// at this depth lands on the trigger boxes.
			recorder.depth = 5;
			recorder.scoreSystem = score;
			recorder.logsContainer = logs;
			recorder.drawRoute = ic.drawer;
			recorder.frozenTimer = timer;
			// The detector is added to the recorder's own GameObject, and the two point at each
			// other: the recorder holds the detector, and the detector is told which recorder to
			// report to.
			recorder.triggerDetector = recorder.gameObject.AddComponent<NewRouteTriggerDetector>();
			recorder.triggerDetector.recorder = recorder;
			ic.recorder = recorder;

			MoveAxeAlongRoute axeMover = K.Add<MoveAxeAlongRoute>("MoveAxeAlongRoute", null, 0, 0);
			// On 3DAboveLine so that the main log camera draws it; it starts inactive.
			axeMover.axe = K.Plane("Axe", null, 0, 0, 5).gameObject;
			axeMover.axe.layer = Layer("3DAboveLine");
			axeMover.axe.SetActive(false);
			axeMover.scoreSystem = score;
			axeMover.logsContainer = logs.transform;
			axeMover.distanceBasedSpeed = 8;
			ic.moveAxeAlongRoute = axeMover;

			VisualMessageManager messages = K.Add<VisualMessageManager>("VisualMessageManager", null, 0, 0);
			messages.comboPrefab = (GameObject)Resources.Load("GameScene/PopCombo");
			messages.failurePrefab = (GameObject)Resources.Load("GameScene/PopFailure");
			messages.hitEffectPrefab = (GameObject)Resources.Load("GameScene/PopHitEffect");
			messages.bonusSwipePrefab = (GameObject)Resources.Load("GameScene/PopBonusSwipe");
			messages.checkMarkPrefab = (GameObject)Resources.Load("GameScene/CheckMark");
			messages.syrupBannerPrefab = tosser.tutorialBannerPrefab;

			LogPoolManager pools = K.Add<LogPoolManager>("LogPoolManager", null, 0, 0);
			pools.splitContainer = K.Obj("SplitContainer", pools.transform, 0, 0).transform;
			pools.activeSplitContainer = K.Obj("ActiveSplitContainer", pools.transform, 0, 0).transform;
			// Five pools on one GameObject, assigned in the order Basic, FourWay, L, H, U.
			// LogPrefabs registers the SplitLog prefab names loaded below in that same order.
			GameObjectPool[] pool = new GameObjectPool[5];
			for (int i = 0; i < 5; i++)
				pool[i] = pools.gameObject.AddComponent<GameObjectPool>();
			pools.basicSplitLogPool = pool[0];
			pools.fourWaySplitLogPool = pool[1];
			pools.lSplitLogPool = pool[2];
			pools.hSplitLogPool = pool[3];
			pools.uSplitLogPool = pool[4];
			pools.basicSplitLogPrefab = (GameObject)Resources.Load("GameScene/SplitLogBasic");
			pools.fourWaySplitLogPrefab = (GameObject)Resources.Load("GameScene/SplitLogFourWay");
			pools.lSplitLogPrefab = (GameObject)Resources.Load("GameScene/SplitLogL");
			pools.hSplitLogPrefab = (GameObject)Resources.Load("GameScene/SplitLogH");
			pools.uSplitLogPrefab = (GameObject)Resources.Load("GameScene/SplitLogU");

			// The world: background, sky, stumps, the intro transition and the weather.
			LevelManager level = K.Add<LevelManager>("LevelManager", null, 0, 0);
			level.levelXMLName = DefaultLevel;
			level.logTosser = tosser;
			level.scoreSystem = score;
			ic.levelManager = level;
			init.levelManager = level;
			// World needs init, level, timer and ic to exist already, because it wires the
			// backgrounds, skies, stumps and weather into all four.
			World(init, level, timer, ic);
			TutorialKit.Build(tosser, recorder, level, uiCam);

			// Must come before the goals block, which writes the goal display through
			// level.levelSummary.
			ic.levelSummary = level.levelSummary = SummaryPanel(level, uiCam, score);
			ic.pauseMenu = PauseMenu(ic);

			GameObject goals = K.Obj("Goals", null, 0, 0);
			level.goalSystemDisplay = level.levelSummary.goalSystemDisplay = GoalsKit.Build(goals.transform);
			GoalsKit.BuildPopup(goals.transform);
			// Runs after BuildPopup so that the popup's objects move to the UI layer too; any
			// object added afterwards would keep its own layer.
			Layers.ChangeLayersRecursively(goals.transform, ui);
			StoreManager store = StoreKit.Build(null);
			// Moved far below the UI camera's view, which spans y -1 to 1.
			store.transform.position = new Vector3(0, -20, 0);
		}

		static Camera LogCamera(string name, int mask)
		{
			// Placed at the origin with z 0, while the UI camera sits at z -10. Camera3DController
			// is added here so that InteractionController can fetch it from either log camera.
			Camera cam = K.Add<Camera>(name, null, 0, 0, 0);
			cam.fieldOfView = 34;
			cam.cullingMask = mask;
			cam.gameObject.AddComponent<Camera3DController>();
			return cam;
		}

		// LogTosser's items by XML itemID (ItemPrefabs lists them).
		static GameObject[] Catalogue()
		{
			return ItemPrefabs.Catalogue();
		}

		static void FillSounds(Sounds s)
		{
			// Each path is Audio/ plus a name. The set helper adds a 1-based suffix, so
			// set("grunt_short", 3) loads Audio/grunt_short1, Audio/grunt_short2 and
			// Audio/grunt_short3.
			System.Func<string, AudioClip> a = n => K.Asset<AudioClip>("Audio/" + n);
			System.Func<string, int, AudioClip[]> set = (n, count) =>
			{
				AudioClip[] clips = new AudioClip[count];
				for (int i = 0; i < count; i++)
					clips[i] = a(n + (i + 1));
				return clips;
			};
			s.animalFallSound = a("animal_fall");
			s.badSplit = a("bad_split");
			s.barrelExplosion = a("barrel_explosion");
			s.bundle = a("bundle");
			s.endOfPlaybackExplosion = a("playback_explosion");
			s.fanfareMusicStart = a("fanfare_start");
			s.fanfareSashMoment = a("fanfare_sash");
			s.fanfareMusicLoop = a("fanfare_loop");
			s.fanfareBronze = a("fanfare_bronze");
			s.fanfareSilver = a("fanfare_silver");
			s.fanfareGold = a("fanfare_gold");
			s.fanfarePlaidinum = a("fanfare_plaidinum");
			s.fireCutStart = a("fire_cut_start");
			s.fireLoopBurn = a("fire_loop");
			s.firePutOutIceEnding = a("fire_put_out");
			s.generalWrongBuzzer = a("wrong_buzzer");
			s.gruntsShort = set("grunt_short", 3);
			s.gruntsMed = set("grunt_med", 3);
			s.gruntsLong = set("grunt_long", 3);
			// Nine clips, Audio/log_marked1 to Audio/log_marked9.
			s.logMarkedSounds = set("log_marked", 9);
			s.logMarkedIntermediate = a("log_marked_step");
			s.mapCloseSwoosh = a("map_close_swoosh");
			s.slicePlaybackAudio = a("slice_playback");
			s.slowTimeEntry = a("slow_time_entry");
			s.slowLoopSound = a("slow_time_loop");
			s.slowTimeEnding = a("slow_time_ending");
			s.slowTimeEndingSoon = a("slow_time_ending_soon");
			s.specialBarSound = a("special_bar");
			s.specialBarMapleShotVO = a("vo_maple_shot");
			// Two clips each, for example vo_straight_shot1 and vo_straight_shot2; vo_yes and
			// vo_no follow the same pattern.
			s.specialBarStraightShotVO = set("vo_straight_shot", 2);
			s.specialBarYesVO = set("vo_yes", 2);
			s.specialBarNoVO = set("vo_no", 2);
			s.splat = a("splat");
			s.splatB = a("splat_b");
			s.syrupUsed = a("syrup_used");
			s.tossSound = a("toss");
			s.uiClick = a("ui_click");
		}

		// ScoreSystem: child 0 is the HUD (total, fail count, pause button), child 1 the score of the cut being played.
		static ScoreSystem Hud(int ui)
		{
			ScoreSystem score = K.Add<ScoreSystem>("ScoreSystem", null, 0, 0);
			Transform s = score.transform;
			// Creation order fixes the child indices: HUD is made first and SwipeScore second.
			Transform hud = K.Obj("HUD", s, 0, 0).transform;
			// Top row at y 0.85, just under the UI camera's top edge at y 1. From left to right it
			// holds the total score, the fail count, the time bar, the perfect score and the pause
			// button.
			score.totalScoreUI = K.Obj("TotalScore", hud, -1.1f, 0.85f);
			score.totalScoreMesh = K.Text("TotalScoreText", score.totalScoreUI.transform, 0, 0, "0");
			score.totalFailUI = K.Obj("TotalFail", hud, -0.6f, 0.85f);
			score.failTotalText = K.Text("FailTotalText", score.totalFailUI.transform, 0, 0, "");
			score.bottomTimeBarPosition = K.Obj("TimeBarBottom", hud, 0, 0.85f).transform;
			score.perfectScore = K.Plane("PerfectScore", hud, 0.6f, 0.85f).gameObject;
			GameObject pause = K.Plane("PauseBtn", hud, 1.2f, 0.85f).gameObject;
			pause.tag = "PauseMenuButtons";
			// A 0.2 by 0.2 collider that a ray can hit; it is tagged PauseMenuButtons, like the
			// pause menu's own buttons.
			pause.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1);
			score.pauseBtnRenderer = pause.GetComponent<Renderer>();
			Transform swipe = K.Obj("SwipeScore", s, 0, -0.3f).transform;
			score.swipeScoreMesh = K.Text("SwipeScoreText", swipe, 0, 0, "");
			score.swipeScoreBG = K.Plane("SwipeScoreBG", swipe, 0, 0, 0.1f).transform;
			// Runs last so that every child made above moves to the UI layer.
			Layers.ChangeLayersRecursively(s, ui);
			return score;
		}

		// MainGameInitManager's and LevelManager's world: background, sky and stumps, the intro transition, the weather.
		static void World(MainGameInitManager init, LevelManager level, FrozenTimer timer, InteractionController ic)
		{
			Transform w = K.Obj("World", null, 0, 0, 20).transform;
			BackgroundGraphics bg = K.Add<BackgroundGraphics>("BackgroundGraphics", w, 0, 0);
			bg.isGameScene = true;
			bg.background1 = K.Plane("Background", w, 0, 0, 10);
			bg.background1.gameObject.AddComponent<MeshFilter>();
			bg.backgroundTrees = K.Plane("BackgroundTrees", w, 0, -1, 5);
			bg.solidBackground = K.Plane("SolidBackground", w, 0, 0, 11);
			level.backgroundRenderer = bg.background1;
			level.backgroundOpaqueRenderer = bg.solidBackground;
			init.backgroundGraphics = bg;
			// The world's looks: samples that share the materials the log, split-log, spinner blur and arrow prefabs draw with.
			WorldSpecificGraphicsManager looks = K.Add<WorldSpecificGraphicsManager>("WorldSpecificGraphicsManager", w, 0, 0);
			looks.backgroundGraphics = bg;
			looks.logSample = Sample("LogSample", looks.transform, "Blank/Log");
			looks.logSplitSample = Sample("LogSplitSample", looks.transform, LogPrefabs.SplitLogMaterial);
			// The spinner sample holds two materials, Blank/Blur1 and then Blank/Blur2; the
			// split-log sample uses LogPrefabs.SplitLogMaterial, so that path is defined in one
			// place.
			looks.spinnerLogSample = Sample("SpinnerLogSample", looks.transform, "Blank/Blur1", "Blank/Blur2");
			looks.arrowSample = Sample("ArrowSample", looks.transform, ItemPrefabs.ArrowMaterial);

			BackgroundSkies skies = K.Plane("Sky", w, 0, 2, 20).gameObject.AddComponent<BackgroundSkies>();
			skies.skyClouds = K.Plane("SkyClouds", skies.transform, 0, 0, -1);
			skies.gameTimer = timer;
			// One BackgroundSkies object is shared by the background graphics, the level manager
			// and the interaction controller.
			bg.backgroundSkies = level.backgroundSkies = ic.backgroundSky = skies;

			ForestExplosionTransition forest = K.Plane("ForestExplosion", w, 0, -1.5f, 0).gameObject.AddComponent<ForestExplosionTransition>();
			forest.mainGameInitManager = init;
			forest.backgroundSkies = skies;
			forest.clouds = K.Plane("Clouds", forest.transform, 0, 3, 10);
			forest.cloudsScrollUVS = forest.clouds.gameObject.AddComponent<ScrollUVs>();
			// Cloud scrolling starts switched off. The transition's clip lasts 2 s, ends in
			// AnimationComplete and does not play automatically.
			forest.cloudsScrollUVS.enabled = false;
			forest.opaqueBackground = K.Plane("OpaqueBackground", forest.transform, 0, 0, 12);
			forest.opaqueBackground.enabled = false;
			forest.gameObject.AddComponent<Animation>().clip = PopPrefabs.Clip("ForestExplosion", 2, "AnimationComplete");
			forest.GetComponent<Animation>().playAutomatically = false;
			Material stump = K.Asset<Material>("Materials/stump");
			Renderer[] stumps = new Renderer[3];
			for (int i = 0; i < 3; i++)
			{
				// Stumps at x -1.5, 0 and 1.5, all at y 0.3, share one stump material. The first
				// stump also serves as the forest's shared renderer and as the looks' stump
				// sample.
				stumps[i] = K.Plane("Stump" + (i + 1), forest.transform, -1.5f + 1.5f * i, 0.3f, -1);
				stumps[i].sharedMaterial = stump;
			}
			forest.stumpSharedRenderer = looks.stumpSample = stumps[0];
			forest.allStumps = level.stumps = stumps;
			// The same three stumps go to the forest and the level as renderers, and to the init
			// manager as GameObjects.
			init.stumps = System.Array.ConvertAll(stumps, r => r.gameObject);
			init.forestExplosionTransition = forest;
			init.logExplosion = K.Plane("LogExplosion", w, 0, 0, -14).gameObject.AddComponent<ParticleSystem>();

			WeatherManager weather = K.Add<WeatherManager>("WeatherManager", w, 0, 0, -16);
			weather.rainParticleRenderer = K.Add<ParticleRenderer>("Rain", weather.transform, 0, 2);
			weather.rainParticleRenderer.lengthScale = 10;
			weather.rainParticleEmitter = weather.rainParticleRenderer.gameObject.AddComponent<ParticleEmitter>();
			weather.snowParticleEmitter = K.Add<ParticleEmitter>("Snow", weather.transform, 0, 2);
			weather.leafParticleEmitter1 = K.Add<ParticleEmitter>("Leaves1", weather.transform, -1, 2);
			weather.leafParticleEmitter2 = K.Add<ParticleEmitter>("Leaves2", weather.transform, 1, 2);
			// All four weather emitters start silent.
			weather.rainParticleEmitter.emit = weather.snowParticleEmitter.emit = weather.leafParticleEmitter1.emit = weather.leafParticleEmitter2.emit = false;
			level.weatherManager = ic.weatherManager = weather;
		}

		// A renderer that draws nothing itself, on the given shared materials.
		static Renderer Sample(string name, Transform parent, params string[] materials)
		{
			// A disabled MeshRenderer that holds the named materials in the order given, so it
			// never draws anything.
			Renderer r = K.Add<MeshRenderer>(name, parent, 0, 0);
			r.sharedMaterials = System.Array.ConvertAll(materials, K.Asset<Material>);
			r.enabled = false;
			return r;
		}

		// LevelSummary with its fanfare, on the UI layer at x 6 until Show slides it to the origin.
		static LevelSummary SummaryPanel(LevelManager level, Camera uiCam, ScoreSystem score)
		{
			// Panel root at x 6 and z -1. The loading plane below is parented to the UI camera
			// rather than to the panel, so it needs its own layer assignment, because the final
			// recursive change covers only the panel.
			LevelSummary ls = K.Add<LevelSummary>("LevelSummary", null, 6, 0, -1);
			Transform t = ls.transform;
			GameObject m = ls.gameObject;
			ls.levelManager = level;
			ls.summaryBackground = K.Plane("SummaryBackground", t, 0, 0, 1).gameObject;
			ls.loadingPlane = level.loadingPlane = K.Plane("LoadingPlane", uiCam.transform, 0, 0, 1);
			ls.loadingPlane.enabled = false;
			ls.loadingPlane.gameObject.layer = LayerMask.NameToLayer("UI");
			ls.levelNameText = K.Text("LevelName", t, 0, 0.8f, "");
			ls.logScoreText = K.Text("Score", t, -0.7f, 0.4f, "");
			ls.bestLogScoreText = K.Text("Best", t, -0.7f, 0.2f, "");
			ls.bestScoreBurst = K.Plane("BestScoreBurst", t, -0.4f, 0.2f, 0.5f).gameObject;
			ls.logReserveNumText = K.Text("LogReserve", t, -0.7f, 0, "");
			ls.topScoresNumText = K.Text("TopScores", t, -0.7f, -0.2f, "");
			ls.nextMedalContainer = K.Obj("NextMedal", t, 0.8f, 0.4f);
			ls.nextMedal = K.Sprite("NextMedalTag", ls.nextMedalContainer.transform, 0, 0);
			ls.nextMedal.Collection = AnimalPrefabs.Sprites("medalTag_none", "medalTag_bronze", "medalTag_silver", "medalTag_gold", "medalTag_plaidinum");
			ls.nextMedalNumText = K.Text("NextMedalScore", ls.nextMedalContainer.transform, 0, -0.15f, "");
			ls.infinitreeLogo = K.Plane("InfinitreeLogo", t, 0, 0.6f).gameObject;
			ls.hitAnimalIcon = K.Plane("HitAnimalIcon", t, -0.2f, 0.4f).gameObject;
			ls.jackBubble = K.Plane("JackBubble", t, 0.9f, -0.3f).gameObject;
			ls.leaderboardSteam = K.Obj("LeaderboardSteam", t, 0.8f, 0);
			ls.leaderboardMobile = K.Obj("LeaderboardMobile", t, 0.8f, 0);
			ls.leaderboardRetrieving = K.Text("LeaderboardRetrieving", t, 0.8f, -0.1f, "RETRIEVING...");
			ls.leaderboardItems = new List<LeaderboardItem>();
			ScoreBoardKit.LeaderboardRows(ls);
			ls.facebookCheck = K.Plane("FacebookCheck", t, -1.2f, -0.9f).gameObject;
			ls.twitterCheck = K.Plane("TwitterCheck", t, -1.0f, -0.9f).gameObject;
			ls.pauseButton = score.pauseBtnRenderer.gameObject;
			ls.storeBtn = Button("store", t, 1.1f, -0.9f, m).gameObject;

			// One button row per summary case. Every button sends its message to the panel's own
			// GameObject, so the panel receives retry, next, map, cabin and continue.
			ls.standardButtonsContainer = Buttons("StandardButtons", t, m, "retry", "next", "map", "cabin");
			ls.firstTimeButtonsContainer = Buttons("FirstTimeButtons", t, m, "retry", "next", "continue");
			ls.levelNotCompleteButtonsContainer = Buttons("NotCompleteButtons", t, m, "retry", "map", "cabin");
			// The true argument includes inactive buttons, so hidden rows also get the UI camera.
			// This has to run after every button above has been made.
			foreach (tk2dButton b in m.GetComponentsInChildren<tk2dButton>(true))
				b.viewCamera = uiCam;

			LevelSummaryFanfare f = K.Add<LevelSummaryFanfare>("Fanfare", t, 0, 0, -0.5f);
			ls.levelSummaryFanfare = f;
			f.levelSummary = ls;
			Transform ft = f.transform;
			f.starBurst = K.Plane("StarBurst", ft, 0, 0, 0.2f).gameObject;
			f.starBurst.GetComponent<Renderer>().enabled = false;
			f.backgroundPlane = K.Plane("FanfareBackground", ft, 0, 0, 0.3f).gameObject;
			f.backgroundPlane.GetComponent<Renderer>().enabled = false;
			f.animalContainer = K.Obj("AnimalContainer", ft, 0, 0);
			f.placardPosition = K.Obj("Placard", ft, 0.8f, -0.3f).transform;
			f.tags = K.Obj("Tags", ft, 0, -0.2f);
			f.tagInactive = K.Plane("TagInactive", f.tags.transform, 0, 0).gameObject;
			// Award tags sit in a row at x -0.3, -0.1, 0.1 and 0.3, each hidden and each with a
			// silent star emitter; TagInactive stays visible at x 0.
			f.tagBronze = Tag("TagBronze", f.tags.transform, -0.3f);
			f.tagSilver = Tag("TagSilver", f.tags.transform, -0.1f);
			f.tagGold = Tag("TagGold", f.tags.transform, 0.1f);
			f.tagPlaidinum = Tag("TagPlaidinum", f.tags.transform, 0.3f);
			f.overallStarParticles = K.Add<ParticleEmitter>("StarParticles", ft, 0, 0).gameObject;
			f.overallStarParticles.GetComponent<ParticleEmitter>().emit = false;
			f.startColor = Color.white;
			f.bronzeColor = new Color(0.8f, 0.5f, 0.2f);
			f.silverColor = new Color(0.75f, 0.75f, 0.75f);
			f.goldColor = new Color(1, 0.84f, 0);
			f.plaidColor = new Color(0.8f, 0.1f, 0.1f);
			// A 1 s clip with no end event, built here rather than loaded as an asset.
			f.animalDance = PopPrefabs.Clip("animalDance", 1, null);
			// One AnimalSummaryList is shared by the fanfare and the panel.
			f.animalSummaryList = ls.animalSummaryList = f.gameObject.AddComponent<AnimalSummaryList>();
			AnimalPrefabs.FillSummaryList(f.animalSummaryList);
			// Runs last so that the fanfare and every row join the UI layer.
			Layers.ChangeLayersRecursively(t, LayerMask.NameToLayer("UI"));
			return ls;
		}

		static GameObject Tag(string name, Transform parent, float x)
		{
			Renderer tag = K.Plane(name, parent, x, 0);
			tag.enabled = false;
			K.Add<ParticleEmitter>("starparticles", tag.transform, 0, 0).emit = false;
			return tag.gameObject;
		}

		static tk2dButton Button(string message, Transform parent, float x, float y, GameObject target)
		{
			// The message string is passed twice, once as the first argument and once as the
			// message, and the button answers on page Summary.
			return K.Button(message, parent, x, y, target, message, Summary, 0.4f, 0.15f);
		}

		static GameObject Buttons(string name, Transform parent, GameObject target, params string[] messages)
		{
			// Each row sits at y -0.7, with its buttons at x -0.75 + 0.5 i. Four buttons therefore
			// span -0.75 to 0.75, while a three-button row stops at 0.25.
			GameObject row = K.Obj(name, parent, 0, -0.7f);
			for (int i = 0; i < messages.Length; i++)
				Button(messages[i], row.transform, -0.75f + 0.5f * i, 0, target);
			return row;
		}

		// The pause menu (PauseMenu layer), at y 5 until InteractionController moves it to y 0. Its buttons are found by
		// a ray through the UI camera: colliders tagged PauseMenuButtons, named as InteractionController expects.
		static GameObject PauseMenu(InteractionController ic)
		{
			// Root at y 5 and z -2, outside the UI camera's view of y -1 to 1.
			PauseInfo info = K.Add<PauseInfo>("PauseMenu", null, 0, 5, -2);
			Transform p = info.transform;
			K.Plane("PauseBackground", p, 0, 0, 0.5f);
			info.levelNameText = K.Text("PauseLevelName", p, 0, 0.6f, "");
			info.scoreText = K.Text("PauseScore", p, 0, 0.4f, "");
			info.bestText = K.Text("PauseBest", p, 0, 0.25f, "");
			string[] names = { "ContinueBtn", "RetryBtn", "HomeBaseBtn" };
			for (int i = 0; i < names.Length; i++)
			{
				// Buttons at y -0.1, -0.4 and -0.7, each with a 0.6 by 0.2 collider.
				GameObject b = K.Plane(names[i], p, 0, -0.1f - 0.3f * i).gameObject;
				b.tag = "PauseMenuButtons";
				b.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.2f, 1);
			}
			// Runs after the buttons are made so they also take the PauseMenu layer, which the UI
			// camera's mask includes.
			Layers.ChangeLayersRecursively(p, LayerMask.NameToLayer("PauseMenu"));
			// The PauseInfo component goes to ic.pauseInfo, while the returned GameObject becomes
			// ic.pauseMenu.
			ic.pauseInfo = info;
			return info.gameObject;
		}
	}
}
