/*
 * Hides the cone at start and shows it when BuckTakesNecklace is called while bossContainer is
 * set.
 */
using UnityEngine;

public class BossBuck : MonoBehaviour {

	public BossController bossContainer;
	public GameObject cone;

	// Use this for initialization
	public void Start () {
		cone.SetActive(false);
	}
	
	public void TossComplete()
	{
		if (bossContainer != null)
		{
		}
	}

	public void BuckTakesNecklace()
	{
		if (bossContainer != null)
		{
			cone.SetActive(true);
		}
	}
}
