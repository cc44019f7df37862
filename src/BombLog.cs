/*
 * A barrel that, once Cut, marks every tossable item inside explosionDistance as complete and
 * records each mark, then keeps rescanning every 10 frames while the recorder is recording. Split
 * ends the rescans, scores the goals from numOfLogsSplitWithExplosion, swaps the mark wave for a
 * finish wave, shrinks the barrel, flashes the white-out and removes the barrel. Cut must come
 * before Split, because Split tears down the wave that Cut created. A one-shot subscription to the
 * lumber-time event stops the dotted ring pulsing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BombLog : MonoBehaviour
{
	public const InventoryType SYRUP_INFINITE_EXPLODING_BARREL_RADIUS = InventoryType.SYRUP_INMARKED;

	public static bool syrupUsed = false;
	
	public GameObject explosionPrefab;
	/// <summary>
	/// Zero-based position, in the Animation component's enumeration order, of the clip Start
	/// plays; an index past the last clip leaves the animation unstarted.
	/// </summary>
	public int animationIndex = 0;
	public GameObject dottedExplosionRadius;
	public PulseAlpha dottedExplosionRadiusPulseAlpha;
	public Renderer barrelRenderer;
	public Color hitColor;
	public Shake shaker;

	public ParticleSystem rocket;
	public ParticleSystem smoke;
	/// <summary>
	/// Counts recording frames since the last rescan; with the limit of 10, a rescan runs on every
	/// 10th recording frame.
	/// </summary>
	private int frameWaitCount = 0;
	private int frameWaitBetweenBlastAreaCheck = 10;
	/// <summary>
	/// Set by Cut; cleared by Split or DisableCheckForItemsInRadius; gates the rescans in Update.
	/// </summary>
	private bool checkForItemsInRadius = false;
	private int colliderLayerMask;
	

	public GameObject explodingMarkWavePrefab;
	public GameObject explodingFinishWavePrefab;
	private int whiteOutFrameCount = 0;
	private int whiteOutFrameLength = 8;
	public bool whiteOutOnBlast = true;
	public ExplosionWave explosionWave;
	/// <summary>
	/// Incremented once for each log that FindItemsInRadius marks, then read by SplitProgress to
	/// decide which goal is achieved.
	/// </summary>
	private int numOfLogsSplitWithExplosion = 0;
	/// <summary>
	/// Guards the static event so the handler is removed at most once, whether by OnDisable or by
	/// its own first call.
	/// </summary>
	private bool lumberTimeEventAttached = false;
	public bool isFinalBossBarrel = false;
	private Vector3 requiredDottedLineScale;

	/// <summary>
	/// Used both as the overlap-sphere radius and as each wave's maxRange.
	/// </summary>
	public float explosionDistance=-1;
	public float explosionSpeed=-1;

	public void DisableCheckForItemsInRadius()
	{
		checkForItemsInRadius = false;
	}
	
	private void Awake()
	{
		// Combined scale of ring and barrel, taken in Awake: ring 2 with barrel 0.5 gives 1.
		requiredDottedLineScale = Vector3.Scale(dottedExplosionRadius.transform.localScale, transform.localScale);
	}
	
	// Use this for initialization
	void Start()
	{
		// Divides the Awake product back out by the current barrel scale, so the ring keeps its
		// combined size even if the barrel is rescaled before Start: with the product 1 and the
		// barrel now at 1, the ring's local scale becomes 1.
		dottedExplosionRadius.transform.localScale = new Vector3(requiredDottedLineScale.x / transform.localScale.x, requiredDottedLineScale.y / transform.localScale.y, requiredDottedLineScale.z / transform.localScale.z);
		
		// Runs the animation in the physics loop so the animated barrel moves in step with
		// physics.
		animation.animatePhysics = true;

		string aniName = string.Empty;
		int count = 0;
		// Walks the clips until it reaches animationIndex; aniName stays empty if there are fewer
		// clips.
		foreach (AnimationState aniState in animation)
		{
			if (count == animationIndex)
			{
				aniName = aniState.name;
				break;
			}
			count++;
		}

		if (aniName != string.Empty)
		{
			animation.Play(aniName);
		}

		colliderLayerMask = LayerMaskHelper.OnlyIncluding(LayerMask.NameToLayer("TossableItemCollider"));

		// The handler unsubscribes itself, so only the first lumber-time entry reaches it.
		TimeManager.LumberTimeEntryEvent += MarkExplosionWaveFullyVisible;
		lumberTimeEventAttached = true;
	}

	public void Cut()
	{
		VisualMessageManager.Instance.SpawnBonusSwipe(PopBonusSwipe.BonusSwipeType.ExplodingFinish, transform.position);

		FlashFade[] flash = GetComponentsInChildren<FlashFade>();
		foreach (FlashFade c in flash)
		{
			c.Stop();
		}

		barrelRenderer.material.color = hitColor;

		shaker.ResetLocalPos();
		shaker.enabled = false;

		animation.Stop();
		rocket.Stop();
		smoke.Stop();

		rocket.gameObject.SetActive(false);

		// Set before the first scan so Update continues rescanning items that enter the radius
		// later.
		checkForItemsInRadius = true;
		FindItemsInRadius(true);

		explosionWave = ((GameObject)Instantiate(explodingMarkWavePrefab, transform.position, transform.rotation)).GetComponent<ExplosionWave>();
		explosionWave.ExplosionWaveComplete += MarkExplosionWaveComplete;
		// Parented beside the barrel rather than under it, so the wave survives when SplitProgress
		// scales the barrel to zero.
		explosionWave.transform.parent = transform.parent;
		explosionWave.explosionSpeed = explosionSpeed;
		explosionWave.maxRange = explosionDistance;
	}

	private void MarkExplosionWaveComplete(ExplosionWave e)
	{
		// Hides the dotted radius once the mark wave finishes.
		dottedExplosionRadius.renderer.enabled = false;
	}

	public void OnDisable()
	{
		if (lumberTimeEventAttached)
		{
			TimeManager.LumberTimeEntryEvent -= MarkExplosionWaveFullyVisible;
			lumberTimeEventAttached = false;
		}
	}

	/// <summary>
	/// Restores the ring via Revert and disables the pulse, leaving it steady.
	/// </summary>
	private void MarkExplosionWaveFullyVisible()
	{
		if (lumberTimeEventAttached)
		{
			TimeManager.LumberTimeEntryEvent -= MarkExplosionWaveFullyVisible;
			lumberTimeEventAttached = false;
		}

		dottedExplosionRadiusPulseAlpha.Revert();
		dottedExplosionRadiusPulseAlpha.enabled = false;
		
	}

	
	// Update is called once per frame
	public void Update()
	{
		// Frames outside recording do not advance the counter.
		if (checkForItemsInRadius)
		{
			if (InteractionController.singleton.recorder.IsRecording())
			{
				frameWaitCount++;
				if (frameWaitCount >= frameWaitBetweenBlastAreaCheck)
				{
					FindItemsInRadius(false);
					frameWaitCount = 0;
				}
			}
		}
	}
	
	void FindItemsInRadius(bool isFirstTime)
	{
		Collider[] coliders = Physics.OverlapSphere(transform.position, explosionDistance, colliderLayerMask);
		
		TossableItem ti = null;
		
		// order by closest objects to the barrel
		float[] distances = new float[coliders.Length];
		for (int i = 0; i < coliders.Length; i++)
		{
			// Measures to the collider's bounding box rather than its centre, so a long log that
			// only pokes into the sphere still sorts near; a barrel inside a bound gives 0.
			distances[i] = Vector3.Distance(transform.position, coliders[i].ClosestPointOnBounds(transform.position));
		}
		// Sorts the colliders by the parallel distance keys, nearest first.
		Array.Sort(distances, coliders);
		
		Vector3 point;
		
		int logCount = 0;
		
		foreach (Collider c in coliders)
		{
			// Every collider on the tossable layer must belong to a rigidbody that carries a
			// TossableItem.
			ti = c.attachedRigidbody.GetComponent<TossableItem>();
			
			// Only items that are neither complete nor failed are processed.
			if (ti.IsComplete == false && ti.IsFailure == false)
			{
				point = c.ClosestPointOnBounds(transform.position);
				ti.OverrideAllCuts();
				ti.MarkComplete();
				ti.DeactivateAllSpecialsForceful();
				
				if (ti.CheckIsItemType(TossableItem.TossableItemTypes.Log))
				{
					numOfLogsSplitWithExplosion++;
				}
				
				// Staggers the sounds outward from the barrel: the nearest plays at 0.08 s, the
				// next at 0.16 s, then 0.24 s; the count restarts with each scan.
				StartCoroutine(ti.PlayMarkedSoundWait((logCount + 1) * 0.08f));
				
				// Both impacts share the current position-list length as their index and the same
				// contact point.
				InteractionController.singleton.recorder.RecordImpact(InteractionController.singleton.recorder.RecordPosListLength(), ti.gameObject, ti.itemType, PlayBackImpactObject.ImpactTypes.SuccessStart, point, null);
				InteractionController.singleton.recorder.RecordImpact(InteractionController.singleton.recorder.RecordPosListLength(), ti.gameObject, ti.itemType, PlayBackImpactObject.ImpactTypes.SuccessComplete, point, null);
				InteractionController.singleton.recorder.RecordExplosionSplitComplete(ti);
				
				InteractionController.singleton.LogMarkedCount++;
				
				logCount++;
			}
		}
	}

	public void Split()
	{
		StartCoroutine(SplitProgress());

		InteractionController.singleton.ShakeCam(0.5f);
	}

	private IEnumerator SplitProgress()
	{
		checkForItemsInRadius = false;

		// The final-boss barrel scores no goals.
		if (!isFinalBossBarrel)
		{
			if (numOfLogsSplitWithExplosion == 0)
			{
				GoalManager.Instance.GoalTypeAchieved(GoalObject.GoalTypes.SplitNoLogsWithExplosion);
			}
			else
			{
				// Every log in the group was split by this explosion.
				if (GamePlayStats.NumberOfSpecificItemsInThisGroup(TossableItem.TossableItemTypes.Log) == numOfLogsSplitWithExplosion)
				{
					GoalManager.Instance.GoalTypeAchieved(GoalObject.GoalTypes.SplitAllLogsWithOnlyExplosion);
				}
			}
		}

		// Unsubscribes before hiding the mark wave, so its completion no longer hides the ring.
		if (explosionWave != null)
		{
			explosionWave.ExplosionWaveComplete -= MarkExplosionWaveComplete;
			explosionWave.gameObject.SetActive(false);
		}

		float scaleFactor = 1f;
		Vector3 barrelLocalScale = barrelRenderer.transform.localScale;
		
		explosionWave = ((GameObject)Instantiate(explodingFinishWavePrefab, transform.position, transform.rotation)).GetComponent<ExplosionWave>();
		explosionWave.destroyOnComplete = true;
		explosionWave.transform.parent = transform.parent;
		// Speed 0 holds the finish wave still while the barrel shrinks; it is released at half
		// speed afterwards.
		explosionWave.explosionSpeed = 0;
		explosionWave.maxRange = explosionDistance;

		// The barrel loses 10 times the frame delta each frame: at 0.0167 s per frame that is
		// about 0.17, so it vanishes in roughly 6 frames, or 0.1 s.
		while(scaleFactor > 0f)
		{
			barrelRenderer.transform.localScale = barrelLocalScale * scaleFactor;
			scaleFactor -= TimeManager.DeltaTimeIgnoringFixedTime() * 10f;
			
			yield return null;
		}
		
		// Zeroes the whole object, since the loop's last step leaves a small positive scale.
		transform.localScale = Vector3.zero;

		explosionWave.explosionSpeed = explosionSpeed / 2;

		if (whiteOutOnBlast)
		{
			GameObject.Find("WhiteOut").renderer.enabled = true;
			AudioManager.Singleton.Play(Sounds.Singleton.barrelExplosion);
		}

		// Holds the white-out for 8 frames.
		while(whiteOutFrameCount < whiteOutFrameLength)
		{
			whiteOutFrameCount++;
			yield return null;
		}

		if (whiteOutOnBlast)
		{
			GameObject.Find("WhiteOut").renderer.enabled = false;
		}

		// The barrel must carry its own TossableItem for this removal.
		GetComponent<TossableItem>().RemoveFromSceneAndDestroy();
	}
}
