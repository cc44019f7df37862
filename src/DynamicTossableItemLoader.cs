/*
 * Spawns a copy of tossableItemPrefab at this object's position and rotation, parents it here and
 * gives the configured special to its TossableItem. It runs from Awake when autoCreate is set, and
 * otherwise only when called.
 */
using UnityEngine;

public class DynamicTossableItemLoader : MonoBehaviour {

	public GameObject tossableItemPrefab;
	public GameObject itemToHingeTo;
	public bool autoCreate;
	public bool isCenter;
	
	public TossableItem.Specials special;
	
	private void Awake()
	{
		if (autoCreate)
		{
			DynamicallyCreate();
		}
	}

	public GameObject DynamicallyCreate()
	{
		GameObject createdTossableItem = Instantiate(tossableItemPrefab, this.transform.position, this.transform.rotation) as GameObject;
		createdTossableItem.transform.parent = this.transform;
		
		TossableItem tossItem = createdTossableItem.GetComponent<TossableItem>();

		if(tossItem != null) {
			tossItem.Special = special;
			tossItem.SetupSpecials();
		}
		
		return createdTossableItem;
	}
}
