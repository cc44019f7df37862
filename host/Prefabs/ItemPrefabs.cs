using UnityEngine;
using K = Host.SceneKit;
using Types = TossableItem.TossableItemTypes;

namespace Host
{
	/// <summary>
	/// The special items of LogTosser's catalogue (GameScene/&lt;Name&gt;, indexed by the groups' itemID) and what they
	/// spawn. Logs lie along x like the standard log: trigger bands on their layers, children of the body, Start1 above
	/// with Exit1 below and Start2 below with Exit2 above, Inner on the log, Outer round them all, a solid Body on
	/// TossableItemCollider. Barrels and jugs have one TossableItemInstantComplete zone; animals an Inner zone and a
	/// failure penalty. Catalogue slots tagged AnimalID are placeholders that LogTosser swaps for Animals/&lt;name&gt;.
	/// </summary>
	static class ItemPrefabs
	{
		const float Length = 0.8f, Thickness = 0.22f, Band = 0.15f, BlastRadius = 1f;
		// The one material every one-way log's arrow draws with.
		public const string ArrowMaterial = "Materials/arrow";

		// Index = itemID. 8 and 13 are the multicut forms the multicut beard turns 0, 1, 11 and 3 into; 22 the jug; 23 and 24 the boss's (BossPrefabs).
		static readonly string[] Names = { "Log", "Crystal", "OneWay", "Pineapple", "FourWay", "Spinner", "TimeFreeze", "Barrel",
			"Multicut", "SpecialLog", "Evil", "Titanium", "Bundle", "PineappleMulticut", "Slot/Skunk", "Slot/Rabbit", "Slot/Raccoon",
			"Slot/Squirrel", "Slot/Chipmunk", "Slot/Fox", "Slot/Owl", "Slot/Badger", "Jug", "BossLog", "FinalBarrel" };

		public static void Register()
		{
			Engine.RegisterPrefab("GameScene/Crystal", () => Log<TossableItem>("Crystal", Types.Log).gameObject);
			Engine.RegisterPrefab("GameScene/Pineapple", () => Log<TossableItem>("Pineapple", Types.Log).gameObject);
			Engine.RegisterPrefab("GameScene/Titanium", () => Log<TossableItem>("Titanium", Types.Log).gameObject);
			Engine.RegisterPrefab("GameScene/OneWay", OneWay);
			Engine.RegisterPrefab("GameScene/Evil", () => Log<EvilTossableItem>("Evil", Types.Log).gameObject);
			Engine.RegisterPrefab("GameScene/Multicut", () => Multicut("Multicut"));
			Engine.RegisterPrefab("GameScene/PineappleMulticut", () => Multicut("PineappleMulticut"));
			Engine.RegisterPrefab("GameScene/FourWay", FourWay);
			Engine.RegisterPrefab("GameScene/Spinner", Spinner);
			Engine.RegisterPrefab("GameScene/TimeFreeze", TimeFreeze);
			Engine.RegisterPrefab("GameScene/SpecialLog", SpecialLog);
			Engine.RegisterPrefab("GameScene/Barrel", Barrel);
			Engine.RegisterPrefab("GameScene/BarrelStaves", BarrelStaves);
			Engine.RegisterPrefab("GameScene/ExplosionMarkWave", () => Wave("ExplosionMarkWave"));
			Engine.RegisterPrefab("GameScene/ExplosionFinishWave", () => Wave("ExplosionFinishWave"));
			Engine.RegisterPrefab("GameScene/Jug", Jug);
			Engine.RegisterPrefab("GameScene/SyrupSplash", () => Part("SyrupSplash", null, 0, 0).gameObject);
			Engine.RegisterPrefab("GameScene/JugLogs1", () => JugLogs("JugLogs1", 0));
			Engine.RegisterPrefab("GameScene/JugLogs3", () => JugLogs("JugLogs3", -0.7f, 0, 0.7f));
			Engine.RegisterPrefab("GameScene/Bundle", Bundle);
			Engine.RegisterPrefab("Animals/Skunk", Skunk);
			Engine.RegisterPrefab("GameScene/SkunkSmell", () => Part("SkunkSmell", null, 0, 0).gameObject);
			foreach (string name in Names)
				if (name.StartsWith("Slot/"))
					Engine.RegisterPrefab("GameScene/" + name, () => new GameObject(name.Substring(5)) { tag = "AnimalID" });
		}

		/// <summary>LogTosser.tossedObjects: the standard log, then the items by the itemID the groups use.</summary>
		public static GameObject[] Catalogue()
		{
			return System.Array.ConvertAll(Names, n => (GameObject)Resources.Load("GameScene/" + n));
		}

		/// <summary>
		/// A tossed animal hits on its Inner zone, which fails the cut and ends it (its failure penalty). It has no
		/// SimpleFailure: that fade would take the animal out of the group before InteractionController's animal
		/// playback, which still needs its tosser, is done with it.
		/// </summary>
		public static void AnimalZones(TossableItem animal)
		{
			animal.failurePenalty = 1;
			Zone("Inner", animal.transform, "TossableItemInner", 0, 0, 0.35f, 0.35f);
		}

		static int Layer(string name) { return LayerMask.NameToLayer(name); }

		static Renderer Part(string name, Transform parent, float x, float y, float z = 0)
		{
			Renderer r = K.Plane(name, parent, x, y, z);
			r.gameObject.layer = Layer("3DAboveLine");
			return r;
		}

		static BoxCollider Zone(string name, Transform parent, string layer, float x, float y, float w, float h)
		{
			BoxCollider box = K.Add<BoxCollider>(name, parent, x, y);
			box.gameObject.layer = Layer(layer);
			box.size = new Vector3(w, h, 0.1f);
			box.isTrigger = true;
			return box;
		}

		// The parts of every cuttable item: its picture on the root, a body, the TossableItem and its look when cut.
		static T Body<T>(string name, Types type) where T : TossableItem
		{
			Renderer r = Part(name, null, 0, 0);
			r.gameObject.AddComponent<Rigidbody>();
			T item = r.gameObject.AddComponent<T>();
			item.itemType = (int)type;
			item.splitLogType = LogPoolManager.SplitLogType.Basic;
			item.logRenderer = r;
			item.logMat = r.sharedMaterial;
			item.intermediateCutVisuals = new Renderer[0];
			r.gameObject.AddComponent<VisualChangeItem>().disableRenderersOnCut = new Renderer[0];
			return item;
		}

		// A log with its zones; the second start and exit are named Start<back>/Exit<back>, and gap leaves room
		// between the log and its start bands.
		static T Log<T>(string name, Types type, string back = "2", float gap = 0) where T : TossableItem
		{
			T item = Body<T>(name, type);
			Transform t = item.transform;
			float edge = Thickness / 2 + gap + Band / 2;
			Zone("Body", t, "TossableItemCollider", 0, 0, Length, Thickness).isTrigger = false;
			Zone("Inner", t, "TossableItemInner", 0, 0, Length, Thickness);
			Zone("Start1", t, "TossableItemStart", 0, edge, Length, Band);
			Zone("Exit1", t, "TossableItemExit", 0, -edge, Length, Band);
			Zone("Start" + back, t, "TossableItemStart", 0, -edge, Length, Band);
			Zone("Exit" + back, t, "TossableItemExit", 0, edge, Length, Band);
			Zone("Outer", t, "TossableItemOuter", 0, 0, Length + 0.2f, 2 * edge + Band + 0.2f);
			return item;
		}

		// Needs RequiredNumOfCuts passes (the toss's multiCutCount); its plate shows the passes left. Its start bands
		// stand off the log by the 0.1 that LogMulticut widens them by after the first pass.
		static GameObject Multicut(string name)
		{
			TossableItem item = Log<TossableItem>(name, Types.Log | Types.Multicut, "2", 0.1f);
			LogMulticut multi = item.gameObject.AddComponent<LogMulticut>();
			multi.numberPlane = Part("Number", item.transform, 0, 0, -0.01f).gameObject;
			multi.overrideNumberPlaneLocalRotation = Vector3.zero;
			multi.multiCutMaterials = new Material[8];
			for (int i = 0; i < 8; i++)
				multi.multiCutMaterials[i] = K.Asset<Material>("Items/multicut" + (i + 1));
			multi.topStartBoxCollider = item.transform.Find("Start1").GetComponent<BoxCollider>();
			multi.bottomStartBoxCollider = item.transform.Find("Start2").GetComponent<BoxCollider>();
			return item.gameObject;
		}

		// A square block: exits 1 and 2 (across y) are one pair, 3 and 4 (across x) the other; it needs one of each.
		static GameObject FourWay()
		{
			const float S = 0.5f, e = S / 2 + Band / 2;
			FourWayTossableItem item = Body<FourWayTossableItem>("FourWay", Types.Log | Types.FourWay);
			item.splitLogType = LogPoolManager.SplitLogType.FourWay;
			Transform t = item.transform;
			Zone("Body", t, "TossableItemCollider", 0, 0, S, S).isTrigger = false;
			Zone("Inner", t, "TossableItemInner", 0, 0, S, S);
			Zone("Start1", t, "TossableItemStart", 0, e, S, Band);
			Zone("Exit1", t, "TossableItemExit", 0, -e, S, Band);
			Zone("Start2", t, "TossableItemStart", 0, -e, S, Band);
			Zone("Exit2", t, "TossableItemExit", 0, e, S, Band);
			Zone("Start3", t, "TossableItemStart", -e, 0, Band, S);
			Zone("Exit3", t, "TossableItemExit", e, 0, Band, S);
			Zone("Start4", t, "TossableItemStart", e, 0, Band, S);
			Zone("Exit4", t, "TossableItemExit", -e, 0, Band, S);
			Zone("Outer", t, "TossableItemOuter", 0, 0, S + 2 * Band + 0.2f, S + 2 * Band + 0.2f);
			item.set1MarkOverlay = Part("Set1Mark", t, 0, 0, -0.01f);
			item.set2MarkOverlay = Part("Set2Mark", t, 0, 0, -0.01f);
			item.set1MarkOverlay.enabled = item.set2MarkOverlay.enabled = false;
			return item.gameObject;
		}

		// Its arrow shows the one way it cuts.
		static GameObject OneWay()
		{
			TossableItem item = Log<TossableItem>("OneWay", Types.Log | Types.OneWay, "WrongDir");
			Part("Arrow", item.transform, 0, 0, -0.01f).sharedMaterial = K.Asset<Material>(ArrowMaterial);
			return item.gameObject;
		}

		static GameObject Spinner()
		{
			TossableItem item = Log<TossableItem>("Spinner", Types.Log | Types.Spinner);
			SpinnerLog spin = item.gameObject.AddComponent<SpinnerLog>();
			spin.blurPlane = new[] { Part("Blur1", item.transform, 0, 0.05f, -0.01f), Part("Blur2", item.transform, 0, -0.05f, -0.01f) };
			return item.gameObject;
		}

		// Its clock ticks until slow time starts (TimeFreezeAnimationHelper stops it).
		static GameObject TimeFreeze()
		{
			TossableItem item = Log<TossableItem>("TimeFreeze", Types.Log | Types.TimeFreeze);
			item.gameObject.AddComponent<TimeFreezeItem>();
			GameObject clock = Part("Clock", item.transform, 0, 0, -0.01f).gameObject;
			Animation a = clock.AddComponent<Animation>();
			a.clip = PopPrefabs.Clip("ClockTick", 1, null);
			a.clip.wrapMode = WrapMode.Loop;
			clock.AddComponent<TimeFreezeAnimationHelper>();
			return item.gameObject;
		}

		// A log that takes the fire (specialIndex 1) or ice (2) special of its toss; LogIce fades a layer a cut.
		static GameObject SpecialLog()
		{
			TossableItem item = Log<TossableItem>("SpecialLog", Types.Log);
			Transform t = item.transform;
			item.specialFireGO = Part("Fire", t, 0, 0, -0.02f).gameObject;
			item.specialFireGO.SetActive(false);
			item.fireEmberMat = K.Asset<Material>("Items/fire_ember");
			item.specialIceGO = Part("Ice", t, 0, 0, -0.02f).gameObject;
			item.specialIceGO.SetActive(false);
			item.iceMatLQ = K.Asset<Material>("Items/ice_low");
			item.gameObject.AddComponent<LogIce>().iceLayers = new[] { Part("IceLayer1", item.specialIceGO.transform, 0, 0, -0.01f),
				Part("IceLayer2", item.specialIceGO.transform, 0, 0, -0.02f) };
			return item.gameObject;
		}

		// The exploding barrel: kinematic, carried on screen by the clip of its toss's animationIndex (it must be set:
		// a barrel is never launched). Cutting its instant zone completes what lies within BlastRadius.
		static GameObject Barrel()
		{
			GameObject go = K.Obj("Barrel", null, 0, 0);
			Transform t = go.transform;
			go.AddComponent<Rigidbody>().isKinematic = true;
			TossableItem item = go.AddComponent<TossableItem>();
			item.itemType = (int)Types.ExplodingBarrel;
			item.isLog = false;
			item.destroyOnFail = false;
			item.splitLogType = LogPoolManager.SplitLogType.None;
			item.piecesPrefab = (GameObject)Resources.Load("GameScene/BarrelStaves");
			Shake shake = K.Add<Shake>("Shake", t, 0, 0);
			shake.shakeChange = 0.01f;
			shake.changeInterval = 2;
			Renderer barrel = Part("BarrelBody", shake.transform, 0, 0);
			item.logRenderer = barrel;
			item.logMat = barrel.sharedMaterial;
			item.specialIceGO = Part("Ice", t, 0, 0, -0.02f).gameObject;
			item.specialIceGO.SetActive(false);
			Zone("Instant", t, "TossableItemInstantComplete", 0, 0, 0.4f, 0.5f);
			Zone("Body", t, "TossableItemCollider", 0, 0, 0.4f, 0.5f).isTrigger = false;

			BombLog bomb = go.AddComponent<BombLog>();
			bomb.barrelRenderer = barrel;
			bomb.shaker = shake;
			bomb.hitColor = new Color(1, 0.4f, 0.2f);
			bomb.dottedExplosionRadius = Part("ExplosionRadius", t, 0, 0, 0.05f).gameObject;
			bomb.dottedExplosionRadius.transform.localScale = Vector3.one * 2 * BlastRadius;
			bomb.dottedExplosionRadiusPulseAlpha = bomb.dottedExplosionRadius.AddComponent<PulseAlpha>();
			bomb.rocket = K.Add<ParticleSystem>("Rocket", t, 0, -0.25f);
			bomb.smoke = K.Add<ParticleSystem>("Smoke", t, 0, 0.25f);
			Part("Flash", barrel.transform, 0, 0, -0.01f).gameObject.AddComponent<FlashFade>();
			bomb.explodingMarkWavePrefab = (GameObject)Resources.Load("GameScene/ExplosionMarkWave");
			bomb.explodingFinishWavePrefab = (GameObject)Resources.Load("GameScene/ExplosionFinishWave");
			bomb.explosionDistance = BlastRadius;
			bomb.explosionSpeed = 4;

			Animation a = go.AddComponent<Animation>();
			a.playAutomatically = false;
			a.AddClip(Path("BarrelRise", 0, 0, -3.6f, 0.6f, 0, 0.4f, 1.6f, 0, 0.4f, 2.4f, 0, -4.5f), "BarrelRise");
			a.AddClip(Path("BarrelAcross", 0, -2.6f, -3, 0.7f, -0.8f, 0.4f, 1.7f, 0.8f, 0.4f, 2.4f, 2.6f, -4.5f), "BarrelAcross");
			SimpleFailure fail = go.AddComponent<SimpleFailure>();
			fail.isAnimationToStop = true;
			fail.disableShake = shake;
			fail.disableOnFailureArray = new[] { bomb.rocket.gameObject, bomb.dottedExplosionRadius };
			return go;
		}

		// A clip moving its object through (time, x, y) keys in the log plane z 5.
		static AnimationClip Path(string name, params float[] keys)
		{
			int n = keys.Length / 3;
			Keyframe[] x = new Keyframe[n], y = new Keyframe[n], z = new Keyframe[n];
			for (int i = 0; i < n; i++)
			{
				x[i] = new Keyframe(keys[3 * i], keys[3 * i + 1]);
				y[i] = new Keyframe(keys[3 * i], keys[3 * i + 2]);
				z[i] = new Keyframe(keys[3 * i], LogTosser.LAUNCH_DEPTH);
			}
			AnimationClip clip = new AnimationClip { name = name, length = keys[3 * n - 3] };
			clip.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(x));
			clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(y));
			clip.SetCurve("", typeof(Transform), "localPosition.z", new AnimationCurve(z));
			return clip;
		}

		// The staves a split barrel throws out: pushed once as they start, under part of gravity.
		static GameObject BarrelStaves()
		{
			GameObject go = new GameObject("BarrelStaves");
			for (int i = 0; i < 3; i++)
			{
				Renderer r = Part("Stave" + (i + 1), go.transform, (i - 1) * 0.15f, 0);
				r.gameObject.layer = Layer("3DBelowLine");
				r.gameObject.AddComponent<StartForce>().force = new Vector3((i - 1) * 3, 4, 0);
				r.gameObject.AddComponent<GravityModifier>().percentGravity = 0.6f;
			}
			return go;
		}

		static GameObject Wave(string name)
		{
			ExplosionWave wave = K.Add<ExplosionWave>(name, null, 0, 0);
			wave.shockwaveManual = Part("Shockwave", wave.transform, 0, 0, -0.03f).gameObject;
			return wave.gameObject;
		}

		// The maple syrup jug: cut last, it breaks in the playback and throws the logs of logCollectionPrefabs[its toss's
		// animationIndex, which must be 0 or more].
		static GameObject Jug()
		{
			GameObject go = K.Obj("Jug", null, 0, 0);
			Transform t = go.transform;
			go.AddComponent<Rigidbody>();
			MapleSyrupTossableItem item = go.AddComponent<MapleSyrupTossableItem>();
			item.itemType = (int)Types.MapleSyrupJug;
			item.isLog = false;
			item.splitLogType = LogPoolManager.SplitLogType.None;
			MapleSyrupJug jug = go.AddComponent<MapleSyrupJug>();
			Renderer bottle = Part("Bottle", t, 0, 0);
			item.logRenderer = bottle;
			item.logMat = bottle.sharedMaterial;
			jug.wholeBottle = bottle.gameObject;
			Part("Glow", bottle.transform, 0, 0, -0.01f).gameObject.AddComponent<FlashFade>();
			jug.brokenBottle = Part("BrokenBottle", t, 0, 0).gameObject;
			jug.colliders = K.Obj("Colliders", t, 0, 0);
			Zone("Instant", jug.colliders.transform, "TossableItemInstantComplete", 0, 0, 0.35f, 0.5f);
			Zone("Body", jug.colliders.transform, "TossableItemCollider", 0, 0, 0.35f, 0.5f).isTrigger = false;
			jug.explosionPrefab = (GameObject)Resources.Load("GameScene/SyrupSplash");
			jug.logCollectionPrefabs = new[] { (GameObject)Resources.Load("GameScene/JugLogs1"), (GameObject)Resources.Load("GameScene/JugLogs3") };
			return go;
		}

		// Upright standard logs at the given x, hanging at y 0.4 until their gravity comes on.
		static GameObject JugLogs(string name, params float[] xs)
		{
			GameObject go = new GameObject(name);
			foreach (float x in xs)
				Loader(go.transform, x, 0.4f, LogTosser.LAUNCH_DEPTH);
			return go;
		}

		static DynamicTossableItemLoader Loader(Transform parent, float x, float y, float z = 0, float angle = 90)
		{
			DynamicTossableItemLoader loader = K.Add<DynamicTossableItemLoader>("Loader", parent, x, y, z);
			loader.transform.localRotation = Quaternion.Euler(0, 0, angle);
			loader.tossableItemPrefab = (GameObject)Resources.Load("GameScene/Log");
			return loader;
		}

		// Three logs stacked (each a little left of the one above, the order in which Explode pushes them right, left
		// and down) and tied to the middle one by fixed joints (LogTosser calls Init), with the vine that snaps when
		// the swipe comes near the middle. rotAmount is in turns, as iTween's RotateBy takes it. LogTosser gives each
		// log the push of the whole bundle (it looks for the log nearest the origin again after moving each into the
		// container), so a bundle's toss has a third of a log's launchForce.
		static GameObject Bundle()
		{
			GameObject go = new GameObject("Bundle");
			TossableItemBundle bundle = go.AddComponent<TossableItemBundle>();
			bundle.initOnAwake = false;
			bundle.numOfItems = 3;
			bundle.rotAmount = 0.05f;
			DynamicTossableItemLoader center = Loader(go.transform, 0, 0, 0, 0);
			center.isCenter = true;
			Loader(go.transform, 0.04f, 0.38f, 0, 0).itemToHingeTo = center.gameObject;
			Loader(go.transform, -0.04f, -0.38f, 0, 0).itemToHingeTo = center.gameObject;
			// After the loaders: Init moves it under the middle log while it walks the children.
			GameObject vine = K.Obj("Bundle", go.transform, 0, 0, -0.05f);
			vine.layer = Layer("3DAboveLine");
			vine.AddComponent<MeshRenderer>();
			tk2dAnimatedSprite anim = vine.AddComponent<tk2dAnimatedSprite>();
			anim.Collection = AnimalPrefabs.Sprites("vine1", "vine2", "vine3", "vine4");
			anim.anim.clips[0].frames = new tk2dSpriteAnimationFrame[4];
			for (int i = 0; i < 4; i++)
				anim.anim.clips[0].frames[i] = new tk2dSpriteAnimationFrame { spriteId = i };
			return go;
		}

		// The skunk: an animal that raises its tail (a bigger body and hit zone) when the swipe comes near, and leaves
		// its smell when hit.
		static GameObject Skunk()
		{
			tk2dSprite sprite = K.Sprite("Skunk", null, 0, 0);
			sprite.Collection = AnimalPrefabs.Sprites("skunk1", "skunk2");
			GameObject go = sprite.gameObject;
			Transform t = go.transform;
			go.layer = Layer("3DAboveLine");
			Animal a = go.AddComponent<Animal>();
			a.overrideImageName = "Skunk";
			a.animalSound = K.Asset<AudioClip>("Audio/skunk");
			a.sashSprite = K.Sprite("Sash", t, 0, -0.05f, -0.01f);
			a.nonReactionSprite = K.Sprite("Idle", t, 0, 0, -0.01f);
			a.reactionSprite = K.Sprite("Reaction", t, 0, 0, -0.01f);
			go.AddComponent<Rigidbody>();
			TossableItem item = go.AddComponent<TossableItem>();
			item.itemType = (int)Types.Animal;
			item.isLog = false;
			item.failurePenalty = 1;
			item.logRenderer = go.GetComponent<Renderer>();
			Skunk skunk = go.AddComponent<Skunk>();
			skunk.sprite = sprite;
			skunk.smellPrefab = (GameObject)Resources.Load("GameScene/SkunkSmell");
			skunk.colliderToDisable = Zone("BodyDown", t, "TossableItemCollider", 0, -0.05f, 0.45f, 0.3f);
			skunk.colliderToEnable = Zone("BodyUp", t, "TossableItemCollider", 0, 0, 0.45f, 0.5f);
			skunk.colliderToDisable.isTrigger = skunk.colliderToEnable.isTrigger = false;
			skunk.triggerToDisable = Zone("InnerDown", t, "TossableItemInner", 0, -0.05f, 0.45f, 0.3f);
			skunk.triggerToEnable = Zone("InnerUp", t, "TossableItemInner", 0, 0, 0.45f, 0.5f);
			skunk.colliderToEnable.gameObject.SetActive(false);
			skunk.triggerToEnable.gameObject.SetActive(false);
			return go;
		}
	}
}
