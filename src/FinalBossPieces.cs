using UnityEngine;

public class FinalBossPieces : MonoBehaviour {

	[HideInInspector]
	public BossController bossController;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Below y = -2 the piece reports itself finished, then is removed.
		if(transform.position.y < -2.0f){
				bossController.SplitPieceFinished();
				Destroy(gameObject);
		}
	}
}
