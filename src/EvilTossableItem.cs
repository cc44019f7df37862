/*
 * A TossableItem that reports to the scene's BossController and, when split, releases two prepared
 * pieces. Awake registers with the boss and builds the pieces inactive, and Start announces the
 * round. TriggerSplit places and launches the pieces before the base split runs, and
 * UnMarkComplete returns the item to an uncut state.
 */
using UnityEngine;

public class EvilTossableItem : TossableItem {

	public BossController bossController;
	public GameObject splitPiecePrefab;
	public bool isUnFailable = false;
	
	public float nextRoundScale;
	
	/// <summary>
	/// Fixed at two entries; the split loop pushes the first piece to the right and every later one
	/// to the left.
	/// </summary>
	private GameObject[] splitPieces = new GameObject[2];
	
	private void Awake() {
		bossController = (BossController) FindObjectOfType(typeof(BossController));
		if(bossController) {
			bossController.RegisterLog(this);
		}
		
		if(splitPiecePrefab != null) {
			for(int s = 0; s < splitPieces.Length; s ++) {
				
				splitPieces[s] = Instantiate(splitPiecePrefab) as GameObject;
				
				splitPieces[s].SetActive(false);
				splitPieces[s].GetComponent<FinalBossPieces>().bossController = bossController;
				// Kept under the BossController when the scene has one.
				if(bossController) {
					splitPieces[s].transform.parent = bossController.transform;
				}
			}
		}
	}
	
	private void Start() {
		if(bossController) {
			bossController.RoundStart(this);
		}
	}
	
	public override void MarkFailure () {
		base.MarkFailure();
	}
	
	public override void Fail(Vector3 hitPos) {
		
		// With isUnFailable set, every failure is ignored.
		if(!isUnFailable) {
			base.Fail (hitPos);
		}
	}
	
	public override void TriggerSplit(Vector3 hitPos)
	{
		if (bossController)
		{
			bossController.SplitTriggered(this);
		}
		
		SplitLogForce slf;
		int i = 0;
		
		foreach(GameObject sl in splitPieces) {
			if(sl != null) {
				sl.transform.position = this.transform.position;
				sl.transform.rotation = this.transform.rotation;
				
				// This multiplies rather than sets, so a piece that is split again shrinks
				// further: scale 1 with nextRoundScale 0.5 gives 0.5, then 0.25.
				sl.transform.localScale *= nextRoundScale;
				
				sl.SetActive(true);
				
				slf = sl.GetComponent<SplitLogForce>();
				if(i == 0) {
					slf.force = new Vector3(5000, 1000, 0);
				} else {
					slf.force = new Vector3(-5000, 1000, 0);
				}
				slf.DoForce();
				
				i ++;
			}
		}
		base.TriggerSplit(hitPos);
	}
	
	public void UnMarkComplete()
	{	
		isComplete = false;
		IsFailure = false;
		
		numOfCuts = 0;
		
		SetLayers(true);
		Reset();
		
		SendMessage("UnCut", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void Cut(TossableItem item) {
	}
}
