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
	
	// The state follows the help panel only when it takes the request; it refuses one mid-tween.
	public void Open()
	{
		if (gameObject.GetComponent<StoreItemDividerHelp>().OnOpen())
			state = States.OPEN;
	}
	
	public void Close()
	{
		if (gameObject.GetComponent<StoreItemDividerHelp>().OnClose())
			state = States.CLOSED;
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
