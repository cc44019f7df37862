using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the game scene's pop-up messages from its prefabs: bonus pops with their special banner,
/// combo numbers, tutorial check marks, failure marks, hit effects and used-syrup banners. Combo,
/// failure and hit-effect pops come from pools of its own, which they return to; with every pop of
/// a pool on screen a new one is skipped. A missing prefab spawns nothing; without a manager in
/// the scene an empty one is made.
/// </summary>
public class VisualMessageManager : MonoBehaviour {

	public GameObject bonusSwipePrefab;		// PopBonusSwipe
	public GameObject comboPrefab;			// PopCombo
	public GameObject checkMarkPrefab;
	public GameObject failurePrefab;		// PopFailure
	public GameObject hitEffectPrefab;		// PopHitEffect
	public GameObject syrupBannerPrefab;	// Banner
	public GameObject[] specialBarPrefabs;	// a SpecialBar under a parent, indexed by SpecialType

	private const float CHECK_MARK_TIME = 1f;	// real seconds
	private const int POOL_SIZE = 10;

	private GameObjectPool comboPool, failurePool, hitEffectPool;

	private static VisualMessageManager instance;
	public static VisualMessageManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(VisualMessageManager)) as VisualMessageManager;
				if (instance == null) {
					instance = new GameObject("_VisualMessageManager").AddComponent<VisualMessageManager>();
				}
			}
			return instance;
		}
	}

	void Awake() {
		comboPool = MakePool(comboPrefab);
		failurePool = MakePool(failurePrefab);
		hitEffectPool = MakePool(hitEffectPrefab);
	}

	private bool messagesDisabled;
	private List<GameObject> spawned = new List<GameObject>();
	private SpecialBar[] activeBars = new SpecialBar[System.Enum.GetValues(typeof(SpecialType)).Length];

	/// <summary>
	/// Shows the bonus pop, and the banner of its special type: a banner already up is held longer
	/// (or, once it is shrinking, replaced).
	/// </summary>
	public void SpawnBonusSwipe(PopBonusSwipe.BonusSwipeType type, Vector3 pos) {
		GameObject pop = Spawn(bonusSwipePrefab, pos);
		if (pop != null) {
			pop.GetComponent<PopBonusSwipe>().SetBonusSwipeType(type);
		}

		int special = SpecialTypeOf(type);
		if (messagesDisabled || special < 0 || specialBarPrefabs == null || special >= specialBarPrefabs.Length || specialBarPrefabs[special] == null) {
			return;
		}
		SpecialBar bar = activeBars[special];
		if (bar != null && !bar.FadeOutInProgress) {
			bar.ReusePanel();
			return;
		}
		if (bar != null) {
			bar.KillEarly();
		}
		activeBars[special] = Spawn(specialBarPrefabs[special], specialBarPrefabs[special].transform.position).GetComponentInChildren<SpecialBar>();
	}

	public void SpawnComboMessage(int multiplier, Vector3 pos) {
		GameObject pop = Fetch(comboPool, pos);
		if (pop != null) {
			pop.GetComponent<PopCombo>().InitPool(comboPool);
			pop.GetComponent<PopCombo>().SetComboNum(multiplier);
		}
	}

	public void SpawnCheckMark(Vector3 pos) {
		GameObject mark = Spawn(checkMarkPrefab, pos);
		if (mark != null) {
			StartCoroutine(DestroyAfterRealtime(mark, CHECK_MARK_TIME));
		}
	}

	public void SpawnFailure(Vector3 pos) {
		GameObject pop = Fetch(failurePool, pos);
		if (pop != null) {
			pop.GetComponent<PopFailure>().InitPool(failurePool);
		}
	}

	public void SpawnHitEffectMessage(Vector3 pos) {
		GameObject pop = Fetch(hitEffectPool, pos);
		if (pop != null) {
			pop.GetComponent<PopHitEffect>().InitPool(hitEffectPool);
		}
	}

	public void SpawnConsumeSyrupMessage(InventoryType syrup) {
		SpawnConsumeSyrupMessage(syrup, 0f);
	}

	/// <summary>
	/// After the delay (real seconds), a banner names the syrup that was used.
	/// </summary>
	public void SpawnConsumeSyrupMessage(InventoryType syrup, float delay) {
		StartCoroutine(ShowSyrupBanner(syrup, delay));
	}

	/// <summary>
	/// The boss's final round: no more messages from here on.
	/// </summary>
	public void DisableMessages() {
		messagesDisabled = true;
	}

	/// <summary>
	/// Removes every message still on screen (a level restart).
	/// </summary>
	public void RemoveAllEffects() {
		StopAllCoroutines();
		foreach (GameObject go in spawned) {
			if (go != null) {
				iTween.Stop(go, true);
				Destroy(go);
			}
		}
		spawned.Clear();
		foreach (GameObjectPool pool in new GameObjectPool[] { comboPool, failurePool, hitEffectPool }) {
			if (pool != null) {
				pool.ReleaseAll();
			}
		}
	}

	private IEnumerator ShowSyrupBanner(InventoryType syrup, float delay) {
		if (delay > 0) {
			yield return StartCoroutine(Utilities.WaitForRealtime(delay));
		}
		GameObject banner = Spawn(syrupBannerPrefab, syrupBannerPrefab == null ? Vector3.zero : syrupBannerPrefab.transform.position);
		if (banner != null) {
			InventoryItem item = InventoryManager.Instance.GetInventoryItem(syrup);
			banner.GetComponent<Banner>().SetBannerText((item != null ? item.storeTitle : syrup.ToString()) + " used!");
		}
	}

	private IEnumerator DestroyAfterRealtime(GameObject go, float time) {
		yield return StartCoroutine(Utilities.WaitForRealtime(time));
		if (go != null) {
			Destroy(go);
		}
	}

	private GameObject Spawn(GameObject prefab, Vector3 pos) {
		if (prefab == null || messagesDisabled) {
			return null;
		}
		spawned.RemoveAll(go => go == null);
		GameObject obj = (GameObject)Instantiate(prefab, pos, prefab.transform.rotation);
		spawned.Add(obj);
		return obj;
	}

	private GameObjectPool MakePool(GameObject prefab) {
		if (prefab == null) {
			return null;
		}
		GameObjectPool pool = gameObject.AddComponent<GameObjectPool>();
		pool.Init(prefab, POOL_SIZE, true, false, transform);
		return pool;
	}

	// A pop from the pool at the position (null when all are in use); it returns itself when done.
	private GameObject Fetch(GameObjectPool pool, Vector3 pos) {
		if (pool == null || messagesDisabled) {
			return null;
		}
		return pool.Fetch(pos, Quaternion.identity);
	}

	private static int SpecialTypeOf(PopBonusSwipe.BonusSwipeType type) {
		switch (type) {
		case PopBonusSwipe.BonusSwipeType.StraightShot: return (int)SpecialType.straightShot;
		case PopBonusSwipe.BonusSwipeType.MapleShot: return (int)SpecialType.mapleShot;
		case PopBonusSwipe.BonusSwipeType.FreezeTime: return (int)SpecialType.timeFreeze;
		case PopBonusSwipe.BonusSwipeType.ExplodingFinish: return (int)SpecialType.explodingFinish;
		case PopBonusSwipe.BonusSwipeType.MapleFinish: return (int)SpecialType.mapleFinish;
		default: return -1;		// smooth moves and penalties have no banner
		}
	}
}
