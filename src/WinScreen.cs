/*
 * Shows a win panel that can be dismissed only after 1.4 s of real time. Dismissal comes through
 * ButtonHit or, when screenClickRequired is set, any click or touch. Either way
 * WinScreenCloseEvent fires once before Close. In the home base a fade plane is shown at 0.8
 * alpha, and on close the panel slides 4 units right and is destroyed 7 s later; elsewhere it is
 * destroyed at once.
 */
using UnityEngine;
using System.Collections;

public class WinScreen : MonoBehaviour {
	
	public bool clickThroughEnabled = false;
	public bool screenClickRequired = false;
	bool inHomebase = false;
	public GameObject fadePlane;
	
	public delegate void WinScreenEntryHandler();
	public event WinScreenEntryHandler WinScreenCloseEvent;
	
	
	// Use this for initialization
	public IEnumerator Start () {
		
		if( HomebaseMain.Instance )
		{
			inHomebase = true;
		}
		
		if( inHomebase && fadePlane )
		{
			fadePlane.renderer.enabled = true;
			fadePlane.renderer.material.color = new Color( 0, 0, 0, 0.8f );
		}
		
		yield return StartCoroutine( Utilities.WaitForRealtime( 1.4f ) );
		clickThroughEnabled = true;
	}
	
	void Update ()
	{
		if( screenClickRequired && clickThroughEnabled )
		{
				if( Input.GetMouseButton(0) || Input.touchCount > 0 )
				{
					screenClickRequired = false;
					clickThroughEnabled = false;
					if( WinScreenCloseEvent != null )
					{
						WinScreenCloseEvent();
					}
					Close();
				}
		}
	}
	
	public void ButtonHit ()
	{
		if( clickThroughEnabled )
		{
			clickThroughEnabled = false;
			if( WinScreenCloseEvent != null )
			{
				WinScreenCloseEvent();
			}
			Close();
		}
	}

	
	private void Close ()
	{
		if( inHomebase )
		{
			iTween.MoveBy( gameObject, Vector3.right * 4, 0.3f );

			if( fadePlane )
			{
				iTween.FadeTo( fadePlane, 0, 0.02f );
			}
						
			Destroy( gameObject, 7 );
		}
		else
		{
			Destroy( gameObject );
		}
	}
}
