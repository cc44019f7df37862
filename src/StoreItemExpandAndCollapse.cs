/*
 * Toggles a store item row between open and closed on click by calling OnOpen or OnClose on its
 * StoreItem; opening one row closes its siblings, so at most one row under the same parent stays
 * open after a click.
 */
using UnityEngine;

public class StoreItemExpandAndCollapse : MonoBehaviour
{
	private enum States
	{
		OPEN,
		CLOSED
	}
	
	private States state = States.CLOSED;
	
	// Use this for initialization
	void Start ()
	{
		// Every row starts closed, which also runs StoreItem.OnClose so the row's visuals match
		// the initial state.
		Close(true);
	}
	
	private void OnClick()
	{
		switch (state)
		{
		case States.CLOSED:
			Open();
			break;
			
		case States.OPEN: 
			Close();
			break;
		}
	}
	
	private void Open()
	{
		state = States.OPEN;
		
		gameObject.GetComponent<StoreItem>().OnOpen();
		
		//close any other open items
		StoreItemExpandAndCollapse[] otherItems = gameObject.transform.parent.GetComponentsInChildren<StoreItemExpandAndCollapse>();
		// Only active siblings are found by GetComponentsInChildren here; this row itself is among
		// them, so it is skipped.
		foreach (StoreItemExpandAndCollapse item in otherItems)
		{
			if (item.gameObject != this.gameObject)
			{
				item.Close(false);
			}
		}
	}
	
	public void Close(bool doUpdate = true)
	{
		state = States.CLOSED;

		gameObject.GetComponent<StoreItem>().OnClose();
	}
}
