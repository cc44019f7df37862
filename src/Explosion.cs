/*
 * Runs a growing shockwave that marks tossable items complete as its radius reaches them.
 * InitExplosion sorts the given logs by distance, shows a white overlay, and starts a coroutine
 * that hides the overlay, plays the explosion sound and nearly freezes game time. After that,
 * Update grows the radius each frame by a TimeManager delta times the speed and marks every
 * unfinished item inside it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Explosion : MonoBehaviour {

	public float maxRange = Mathf.Infinity;
	public float explosionSpeed;
	private int logIndex;

	private float currExplosionDistance;
	public GameObject shockwaveManual;
	private bool isWaiting = true;
	private List<TossableItem> readyToSplit = new List<TossableItem>();
	private int logMarkedCount;
	private int colliderLayerMask;
	public int count;
	
	public void InitExplosion(List<TossableItem> onScreenLogs, ScoreSystem scoreSystem){
		// The overlap test below only sees colliders on the TossableItemCollider layer.
		colliderLayerMask = LayerMaskHelper.OnlyIncluding(LayerMask.NameToLayer("TossableItemCollider"));
		onScreenLogs.Sort(delegate(TossableItem log1, TossableItem log2) {
			return Vector3.Distance(log1.transform.position, this.transform.position).CompareTo(Vector3.Distance(log2.transform.position, this.transform.position));
		});
		InteractionController.singleton.LogMarkedCount = 0;
		GameObject.Find("WhiteOut").renderer.enabled = true;
		StartCoroutine(StartExplosionProcess());
	}
	
	IEnumerator StartExplosionProcess(){
		// for it to draw white for one frame.
		yield return new WaitForSeconds(0.001f);
		GameObject.Find("WhiteOut").renderer.enabled = false;
		AudioManager.Singleton.Play(Sounds.Singleton.barrelExplosion);
		isWaiting = false;
		
		// fixedDeltaTime is scaled by the same factor, 0.02 * 0.0001 = 0.000002, so physics steps
		// keep pace with the slowed time.
		Time.timeScale = 0.0001f;
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
	}
	
	void Update(){
		if(!isWaiting){
			count++;
			currExplosionDistance += TimeManager.DeltaTimeIgnoringFixedTime() * explosionSpeed;
			// The shockwave's scale is 2.3 times the radius, so a radius of 1 gives a scale of
			// 2.3.
			shockwaveManual.transform.localScale = Vector3.one * currExplosionDistance * 2.3f;
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, currExplosionDistance,colliderLayerMask);
		    foreach(Collider collider in hitColliders){
		    	TossableItem tossableItem = collider.attachedRigidbody.GetComponent<TossableItem>();
				// Disabling the collider keeps this item out of later overlap checks as the sphere
				// grows.
				collider.enabled = false;
				if(!tossableItem.IsComplete && !tossableItem.IsFailure){
					readyToSplit.Add(tossableItem);
					tossableItem.OverrideAllCuts();
					tossableItem.MarkComplete();
					tossableItem.PlayMarkedSound();
					logMarkedCount++;
					logIndex++;
				}
		    }
			if(currExplosionDistance >= maxRange){
				ExplosionFinished();
			}
		}
	}

	void OnDrawGizmos(){
		Gizmos.DrawLine(transform.position, new Vector3(transform.position.x + currExplosionDistance, transform.position.y, transform.position.z));
	}
	
	void ExplosionFinished(){
	}
	
	IEnumerator WaitAndDestroy(){
		yield return new WaitForSeconds(0.5f);
		Destroy(this.gameObject);
	}
	
}
