/*
 * A jug that, once cut, breaks open and releases a prefab-defined set of logs as a new toss group.
 * OnCut starts OnCutRoutine once. The routine swaps in the broken bottle, spawns the logs chosen
 * by animationIndex through their DynamicTossableItemLoader children, hands them to the LogTosser
 * and slides them in with iTween. The jug is kept until it has fallen below y = -4 and every
 * spawned log is gone, while Cut handles the separate bonus-swipe and glow feedback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapleSyrupJug : MonoBehaviour 
{
	/// <summary>
	/// Holds one slot per child of the chosen prefab. Children without a loader leave their slot
	/// null, and destroyed logs read as null too, which AnyLogsLeft relies on.
	/// </summary>
	private GameObject[] dynamicallyInstantiatedLogs;

	public GameObject[] logCollectionPrefabs;
	private int currentLogCollectionPrefabIndex;
	
	public GameObject explosionPrefab;
	
	public GameObject instantiatedLogs;
	public GameObject colliders;
	public GameObject wholeBottle;
	public GameObject brokenBottle;
	public bool wasCut = false;
	
	/// <summary>
	/// Setting goes through SetPermutation, so an index past the prefab list is ignored: with 3
	/// prefabs, setting 5 keeps the previous index.
	/// </summary>
	public int animationIndex
	{
		set {
			SetPermutation(value);
		}
		get {
			return currentLogCollectionPrefabIndex;
		}
	}

	// Use this for initialization
	void Start() 
	{
		brokenBottle.SetActive(false);
	}

	public void RevertGreenMark ()
	{
	}
	
	public void Cut ( ) 
	{
		VisualMessageManager.Instance.SpawnBonusSwipe(
			PopBonusSwipe.BonusSwipeType.MapleFinish, 
			this.transform.position
		);

		FlashFade[] flashFades =  GetComponentsInChildren<FlashFade>();
		foreach(FlashFade ff in flashFades){
			ff.Stop();
		}
		
		Material mat = flashFades[0].renderer.materials[0];
		
		//set material to glow green
		mat.shader = InteractionController.singleton.vertexLitShader;
		mat.color = new Color(0, 1, 1, 1);
		mat.SetColor("_Emission", new Color(0, 0.1216f, 0, 1));
		
		AudioManager.Singleton.Play(Sounds.Singleton.specialBarYesVO[0]);
	}
	
	public void OnCut() 
	{
		// Stops a second cut from starting the routine again.
		if(!wasCut)
		{
			wasCut = true;
			
			this.GetComponent<MapleSyrupTossableItem>().MarkAsDestroy();
			StartCoroutine(OnCutRoutine());
		}
	}
	
	public void SetPermutation( int newIndex )
	{
		if ( newIndex < logCollectionPrefabs.Length )
		{
			currentLogCollectionPrefabIndex = newIndex;
		}
	}
	
	public void OnlyBreakBottle()
	{
		brokenBottle.SetActive(true);
		wholeBottle.SetActive(false);
	}
	
	public IEnumerator OnCutRoutine()
	{
		wasCut = true;
		
		yield return null;
		
		InteractionController.singleton.maple = true;
		
		colliders.SetActive(false);
		
		
		brokenBottle.SetActive(true);
		wholeBottle.SetActive(false);

		gameObject.rigidbody.AddForce(new Vector3(0, -0.2f, 0));
		
		GameObject explosion = Instantiate(explosionPrefab) as GameObject;
		Destroy(explosion, 3);
		
		yield return null;
		
		// This local shadows the public instantiatedLogs field, which the routine leaves
		// unchanged.
		GameObject instantiatedLogs = Instantiate(logCollectionPrefabs[currentLogCollectionPrefabIndex]) as GameObject;
		dynamicallyInstantiatedLogs = new GameObject[instantiatedLogs.transform.childCount];

		int i = 0;
		Transform logsContainer = GameObject.Find ("/LogsContainer").transform;

		List<TossObject> currTossObjList = new List<TossObject> ();
		
		LogTosser logTosser = GetComponent<MapleSyrupTossableItem>().logTosserBackup;
		
		foreach(Transform t in instantiatedLogs.transform) {
			// Each child is shifted 1000 units along x before its loader creates a log, so the log
			// is spawned at that offset and only moved back after the tosser has its group.
			t.position += new Vector3(1000f, 0f, 0f);
			
			if((t.gameObject.GetComponent (typeof(DynamicTossableItemLoader)) as DynamicTossableItemLoader) != null) {
				
				GameObject newLog = (t.gameObject.GetComponent (typeof(DynamicTossableItemLoader))
					as DynamicTossableItemLoader).DynamicallyCreate ();
				
				newLog.transform.parent = logsContainer;
				
				newLog.rigidbody.useGravity = false;
				
				dynamicallyInstantiatedLogs[i] = newLog;
				i ++;
				
				TossableItem tossItem = newLog.GetComponent<TossableItem>();
				// Built from the item index, with -1 for each of the five float launch values and
				// a zero delay.
				TossObject tossObj = new TossObject(
					tossItem.itemIndex, 
					-1f, 
					-1f, 
					-1f, 
					-1f, 
					-1f, 
					0);
				
				tossItem.logTosser = logTosser;
				tossItem.tossObj = tossObj;
				tossObj.TossableItemType = tossItem.itemType;
				
				currTossObjList.Add (tossObj);
			}
			
			
		}
		// The logs are in the logs container now; the prefab's copy and its loaders go.
		Destroy(instantiatedLogs);

		logTosser.OverrideSetNumOfTossableItemsInGroup (currTossObjList.Count);

		logTosser.MapleSyrupTossSetGroup (currentLogCollectionPrefabIndex);

		yield return null;
		
		// The logs arrive one after another. Each eases in from z = -10 over 0.3 s, StartSliding
		// then nudges it down, and a few milliseconds pass between logs.
		foreach (GameObject go in dynamicallyInstantiatedLogs) {
			if(go != null) {
				go.transform.position -= new Vector3(1000f, 0f, 0f);
				
				iTween.MoveFrom(go, iTween.Hash(
					"z", -10, 
					"time", 0.3f, 
					"easetype", iTween.EaseType.easeInQuad,
					"oncomplete", "StartSliding",
					"oncompletetarget", this.gameObject,
					"oncompleteparams", go));
				yield return new WaitForSeconds(Random.Range(0.001f, 0.004f));
			}
		}
		
		yield return new WaitForSeconds(0.23f);

		GamePlayStats.GroupStart(currTossObjList);
		InteractionController.singleton.ActivateNewGroup();

		InteractionController.singleton.recorder.isRegularSpecialCutsEnabled = false;

		AudioManager.Singleton.Play(Sounds.Singleton.splatB);

		yield return new WaitForSeconds(1f);
		
		foreach (GameObject go in dynamicallyInstantiatedLogs)
		{
			if(go != null) {
				go.rigidbody.useGravity = true;
			}
		}

		
		// Polls every 0.2 s; the jug is destroyed only after it has fallen below y = -4 and no
		// spawned log remains.
		while(transform != null && (transform.position.y > -4f || AnyLogsLeft()))
			yield return new WaitForSeconds(0.2f);
		
		if(gameObject != null)
			Destroy(this.gameObject);
	}
	
	
	void StartSliding(Object ob)
	{
		(ob as GameObject).rigidbody.AddForce(new Vector3(0, -0.2f, 0));
	}

	bool AnyLogsLeft()
	{
		if(dynamicallyInstantiatedLogs != null) {
			foreach(GameObject g in dynamicallyInstantiatedLogs) {
				if(g != null) {
					return true;
				}
			}
		}

		return false;
	}
}
