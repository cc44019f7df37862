/*
 * Drives a split log made of SplitLogForce children that may be reused from LogPoolManager. Awake
 * records each child's starting local pose, and SetupSplitLog restores that pose, reactivates the
 * children and shows only the chosen addon set. ApplyInitForce pushes the pieces, and
 * ApplySecondForce pushes them once more and starts Run. Run steps every piece by hand until each
 * reports done, then returns the object to the pool or destroys it.
 */
using UnityEngine;
using System.Collections;

public class SplitLogController : MonoBehaviour {

	public enum SplitLogAddonType
	{
		None,
		Nubs,
		Leaf,
		NubsTall,
		LeafTall
	}
	
	public LogPoolManager.SplitLogType splitLogType = LogPoolManager.SplitLogType.Basic;
	
	public bool isFromObjPool = true;
	
	public SplitLogForce[] splitLogChildren;
	
	public GameObject[] nubSpecifics;
	public GameObject[] leafSpecifics;
	
	public GameObject[] nubTallSpecifics;
	public GameObject[] leafTallSpecifics;
	
	/// <summary>
	/// These arrays match splitLogChildren by index; Awake fills them once so a pooled log can be
	/// restored on each reuse.
	/// </summary>
	private Vector3[] splitLogChildrenStartLocalPos;
	private Quaternion[] splitLogChildrenStartLocalRot;
	private Vector3[] splitLogChildrenStartLocalScale;
	
	private void Awake()
	{
		splitLogChildrenStartLocalPos = new Vector3[splitLogChildren.Length];
		splitLogChildrenStartLocalRot = new Quaternion[splitLogChildren.Length];
		splitLogChildrenStartLocalScale = new Vector3[splitLogChildren.Length];
		
		SplitLogForce slf;
		for (int i = 0; i < splitLogChildren.Length; i++)
		{
			slf = splitLogChildren[i];
			
			splitLogChildrenStartLocalPos[i] = slf.transform.localPosition;
			splitLogChildrenStartLocalRot[i] = slf.transform.localRotation;
			splitLogChildrenStartLocalScale[i] = slf.transform.localScale;
		}
	}
	
	public void SetupSplitLog(SplitLogAddonType addonType)
	{
		// The flag is cleared here and in ApplyInitForce so the second force can fire again after
		// reuse.
		secondaryForceApplied = false;
		
		for (int i = 0; i < nubSpecifics.Length; i++)
		{
			nubSpecifics[i].SetActive((addonType == SplitLogAddonType.Nubs));
		}
		
		for (int i = 0; i < nubTallSpecifics.Length; i++)
		{
			nubTallSpecifics[i].SetActive((addonType == SplitLogAddonType.NubsTall));
		}
		
		for (int i = 0; i < leafSpecifics.Length; i++)
		{
			leafSpecifics[i].SetActive((addonType == SplitLogAddonType.Leaf));
		}
		
		for (int i = 0; i < leafTallSpecifics.Length; i++)
		{
			leafTallSpecifics[i].SetActive((addonType == SplitLogAddonType.LeafTall));
		}
		
		SplitLogForce slf;
		for (int i = 0; i < splitLogChildren.Length; i++)
		{
			slf = splitLogChildren[i];
			
			slf.transform.localPosition = splitLogChildrenStartLocalPos[i];
			slf.transform.localRotation = splitLogChildrenStartLocalRot[i];
			slf.transform.localScale = splitLogChildrenStartLocalScale[i];
			
			slf.gameObject.SetActive(true);
		}
	}
	
	public void ApplyInitForce()
	{
		secondaryForceApplied = false;

		SplitLogForce slf;
		for (int i = 0; i < splitLogChildren.Length; i++)
		{
			slf = splitLogChildren[i];
			slf.DoForce();
		}
	}
	
	private bool secondaryForceApplied = false;
	
	public void ApplySecondForce(int numOfFramesToWaitBeforeStart)
	{
		// Only the first call after each setup acts; later calls are ignored until the flag is
		// cleared.
		if (!secondaryForceApplied)
		{
			secondaryForceApplied = true;
			
			SplitLogForce slf;
			for (int i = 0; i < splitLogChildren.Length; i++)
			{
				slf = splitLogChildren[i];
				slf.DoForce();
			}
			StartCoroutine(Run(numOfFramesToWaitBeforeStart));
		}
	}
	
	private IEnumerator Run(int numOfFramesToWaitBeforeStart)
	{
		// Waits exactly that many frames: 3 gives one yield here and two in the loop, while 0 or
		// less waits none.
		if (numOfFramesToWaitBeforeStart > 0)
		{
			yield return null;
			
			while (--numOfFramesToWaitBeforeStart > 0)
			{
				yield return null;
			}
		}
		
		// Waits a further 0.17 s of scaled game time before stepping the pieces.
		float startTime = Time.time;
		float waitTime = 0.17f;
		while (Time.time - startTime < waitTime)
		{
			yield return null;
		}
		
		bool isComplete = false;
		
		int releaseCount = 0;
		// A piece is deactivated when ManualUpdate reports it done, so later passes skip it and
		// count it only once. The loop ends when the count reaches the number of pieces.
		while (releaseCount < splitLogChildren.Length)
		{
			float deltaTime = TimeManager.DeltaTimeIgnoringFixedTime();
			foreach (SplitLogForce splitLog in splitLogChildren)
			{
				if (splitLog.gameObject.activeInHierarchy)
				{
					isComplete = splitLog.ManualUpdate(deltaTime);
					if (isComplete)
					{
						splitLog.gameObject.SetActive(false);
						
						releaseCount++;
					}
				}
			}
			yield return null;
		}
		
		if (isFromObjPool)
		{
			LogPoolManager.Instance.ReleaseSplitLog(splitLogType, this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
