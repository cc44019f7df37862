using UnityEngine;

/// <summary>
/// Forwards help open/close requests to the StoreItemDividerHelp on the same object.
/// </summary>
public class StoreItemHelpExpandAndCollapse : MonoBehaviour
{
	private enum States
	{
		OPEN,
		CLOSED
	}
	
	private States state;
	
	/// <summary>
	/// Clicking only closes; opening goes through Open or Toggle.
	/// </summary>
	private void OnClick()
	{
		switch (state)
		{
		case States.OPEN:
			Close();
			break;
		}
	}
	
	public void Open()
	{
		state = States.OPEN;
		
		gameObject.GetComponent<StoreItemDividerHelp>().OnOpen();
	}
	
	public void Close()
	{
		state = States.CLOSED;

		gameObject.GetComponent<StoreItemDividerHelp>().OnClose();
	}
	
	public void Toggle()
	{
		if (state == States.OPEN)
		{
			Close();
		}
		else
		{
			Open();
		}
	}
}
