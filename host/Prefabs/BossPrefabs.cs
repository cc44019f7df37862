using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The boss of W4L1: "BossController", the prefab LevelManager loads, with its sounds (FinalBossSounds) and Buck
	/// (BossBuck); and its items, LogTosser's catalogue entries 23 and 24 after the items' 0 to 22: GameScene/BossLog,
	/// the evil log of rounds one to four, whose two halves (GameScene/BossLogPiece, FinalBossPieces) fall away and end
	/// the round; GameScene/FinalBarrel, the barrel of the last round, whose blast completes the sixteen evil logs
	/// (catalogue index 10) round it and leaves the white-out to the boss.
	/// </summary>
	static class BossPrefabs
	{
		const float FinalBlastRadius = 2f;

		public static void Register()
		{
			Engine.RegisterPrefab("BossController", Boss);
			Engine.RegisterPrefab("GameScene/BossLog", BossLog);
			Engine.RegisterPrefab("GameScene/BossLogPiece", Piece);
			Engine.RegisterPrefab("GameScene/FinalBarrel", FinalBarrel);
		}

		static AudioClip Clip(string name) { return K.Asset<AudioClip>("Audio/" + name); }

		// A copy of the items' prefab, made while building, so an asset too.
		static GameObject Copy(string path) { return (GameObject)Object.Instantiate(Resources.Load(path)); }

		// The boss destroys its children at each new round: they are the halves of the last round's logs, and the cone
		// that Buck hides at his start.
		static GameObject Boss()
		{
			BossController boss = K.Add<BossController>("BossController", null, 0, 0);
			boss.evilTreeLaughs = new AudioClip[4];
			for (int i = 0; i < 4; i++)
				boss.evilTreeLaughs[i] = Clip("boss_laugh" + (i + 1));
			boss.finalExplosion = Clip("boss_final_explosion");
			boss.lightning = Clip("boss_lightning");
			boss.ominousMusic = Clip("boss_music");
			boss.gameObject.AddComponent<FinalBossSounds>().bossLaughs = boss.evilTreeLaughs;
			BossBuck buck = boss.gameObject.AddComponent<BossBuck>();
			buck.bossContainer = boss;
			buck.cone = K.Plane("Cone", boss.transform, 0, 0, 5).gameObject;
			return boss.gameObject;
		}

		// The items' evil log, whose split throws its two halves instead of pooled split logs.
		static GameObject BossLog()
		{
			EvilTossableItem log = Copy("GameScene/Evil").GetComponent<EvilTossableItem>();
			log.name = "BossLog";
			log.splitLogType = LogPoolManager.SplitLogType.None;
			log.splitPiecePrefab = (GameObject)Resources.Load("GameScene/BossLogPiece");
			log.nextRoundScale = 0.8f;
			return log.gameObject;
		}

		// Half a log, pushed aside by EvilTossableItem; below y -2 it reports itself to the boss and goes.
		static GameObject Piece()
		{
			Renderer r = K.Plane("BossLogPiece", null, 0, 0);
			r.gameObject.layer = LayerMask.NameToLayer("3DBelowLine");
			r.transform.localScale = new Vector3(0.5f, 1, 1);
			r.gameObject.AddComponent<Rigidbody>();
			SplitLogForce force = r.gameObject.AddComponent<SplitLogForce>();
			force.splitLogRenderers = new[] { r };
			r.gameObject.AddComponent<FinalBossPieces>();
			return r.gameObject;
		}

		// The items' barrel, with the final round's blast: it reaches every log on screen and flashes no white of its own.
		static GameObject FinalBarrel()
		{
			BombLog bomb = Copy("GameScene/Barrel").GetComponent<BombLog>();
			bomb.name = "FinalBarrel";
			bomb.isFinalBossBarrel = true;
			bomb.whiteOutOnBlast = false;
			bomb.explosionDistance = FinalBlastRadius;
			bomb.dottedExplosionRadius.transform.localScale = Vector3.one * 2 * FinalBlastRadius;
			return bomb.gameObject;
		}
	}
}
