using UnityEngine;

public class LogPoolManager : MonoBehaviour {
	public enum SplitLogType {
		None, Basic, FourWay, L, H, U
	}
	
	/// <summary>
	/// Pools only hold this many; when a pool is empty, FetchSplitLogFromSpecificPool creates a new
	/// log instead of failing.
	/// </summary>
	private const int BASIC_SPLIT_LOG_POOL_SIZE = 25;	// should be enough
	private const int FOUR_WAY_SPLIT_LOG_POOL_SIZE = 8;
	private const int L_SPLIT_LOG_POOL_SIZE = 8;
	private const int H_SPLIT_LOG_POOL_SIZE = 5;
	private const int U_SPLIT_LOG_POOL_SIZE = 5;
	
	public GameObjectPool basicSplitLogPool;
	public GameObjectPool fourWaySplitLogPool;	// for log suppressor
	public GameObjectPool lSplitLogPool;	// for log suppressor: type L, forms a square as three of them turns, need an additional one to work as a node
	public GameObjectPool hSplitLogPool;	// for log suppressor: type H, forms a square as two of them turns, don't need an addional one as node
	public GameObjectPool uSplitLogPool;	// for log suppressor: type U, forms a square as four of them turns
	
	public GameObject basicSplitLogPrefab;
	public GameObject fourWaySplitLogPrefab;
	public GameObject lSplitLogPrefab;
	public GameObject hSplitLogPrefab;
	public GameObject uSplitLogPrefab;
	
	public Transform splitContainer;
	public Transform activeSplitContainer;
	
	public static LogPoolManager Instance = null;
	
	void Awake() {
		// The first instance wins and later instances do not replace it.
		if(Instance == null) {
			Instance = this;	
		} 
	}
	
	// Use this for initialization
	void Start () {
		InitPool(basicSplitLogPool, basicSplitLogPrefab, BASIC_SPLIT_LOG_POOL_SIZE);
		InitPool(fourWaySplitLogPool, fourWaySplitLogPrefab, FOUR_WAY_SPLIT_LOG_POOL_SIZE);
		InitPool(lSplitLogPool, lSplitLogPrefab, L_SPLIT_LOG_POOL_SIZE);
		InitPool(hSplitLogPool, hSplitLogPrefab, H_SPLIT_LOG_POOL_SIZE);
		InitPool(uSplitLogPool, uSplitLogPrefab, U_SPLIT_LOG_POOL_SIZE);
	}
	
	// at initialization deactivate the pool by force.
	private void InitPool(GameObjectPool gameObjPool, GameObject poolPrefab, int poolSize) {
		gameObjPool.Init(poolPrefab, poolSize, true, false, splitContainer);
		gameObjPool.SetActiveRecursively = false;
	}
	
	// use it instead of Instantiate() when there are many split logs (too much lag). 
	public GameObject FetchSplitLog(SplitLogType splitLogType, SplitLogController.SplitLogAddonType splitLogAddonType, Vector3 pos, Quaternion rot) {
		return FetchSplitLogFromSpecificPool(GetPoolByType(splitLogType), splitLogAddonType, pos, rot);
	}
	
	private GameObjectPool GetPoolByType(SplitLogType splitLogType) {
		if(splitLogType == SplitLogType.Basic) {
			return basicSplitLogPool;
		} else if(splitLogType == SplitLogType.FourWay) {
			return fourWaySplitLogPool;	
		} else if(splitLogType == SplitLogType.L) {
			return lSplitLogPool;	
		} else if(splitLogType == SplitLogType.H) {
			return hSplitLogPool;
		} else if(splitLogType == SplitLogType.U) {
			return uSplitLogPool;
		}
		// shouldn't reach here
		return null;
	}
	
	private GameObject FetchSplitLogFromSpecificPool(GameObjectPool gameObjPool, SplitLogController.SplitLogAddonType splitLogAddonType, Vector3 pos, Quaternion rot) {
		GameObject splitLog = gameObjPool.Fetch(pos, rot);
		
		if( splitLog == null ) {
			splitLog = gameObjPool.ManualGenerateNew(pos, rot);
			// Logs made outside the pool are marked so they are released correctly even though
			// they were never pooled.
			splitLog.GetComponent<SplitLogController>().isFromObjPool = false; // need this to correctly release logs from free pool if pool is full and new log is created
		}
		
		splitLog.SetActive(true);
		splitLog.GetComponent<SplitLogController>().SetupSplitLog(splitLogAddonType);
		// Active logs sit under activeSplitContainer, which is what ResplitActive scans.
		splitLog.transform.parent = activeSplitContainer;
		return splitLog;
	}
	
	public void ReleaseSplitLog(SplitLogType splitLogType, GameObject splitLog) {
		GetPoolByType(splitLogType).Release(splitLog);
		// Released logs go back under splitContainer, so ResplitActive no longer finds them.
		splitLog.transform.parent = splitContainer;
		splitLog.SetActive(false);
	}

	public bool ResplitActive() {
		SplitLogController[] activeSplitLogs = activeSplitContainer.GetComponentsInChildren<SplitLogController>();
		int framesToWaitBeforeSecondForce = 0; // the 1st half starts at once, the 2nd half 2 frames later
		
		int counter = 0;
		int midpointIndex = activeSplitLogs.Length / 2;
		foreach(SplitLogController logController in activeSplitLogs) {
			logController.ApplySecondForce(framesToWaitBeforeSecondForce);
			++counter;
			// With 5 logs the midpoint is 2, so the first 2 wait 0 frames and the last 3 wait 2.
			if(counter >= midpointIndex) {
				framesToWaitBeforeSecondForce = 2; // set up the wait for the second half
			}
		}
		
		// Reports whether any split log was active to resplit.
		return activeSplitLogs.Length > 0;
	}
}
