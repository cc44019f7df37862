/*
 * Runs a wheel-spin bonus game as a state machine driven by Update. PositionCamera waits 3 s,
 * hides the main UI and moves the camera over 2 s, then enters RUNNING, where the wheel
 * accelerates. A click starts ThrowAxe: the axe flies for 1 s, sticks to the wheel, and the wheel
 * eases one more turn. HighlightPrize then flies the prize nearest the axe to the display point
 * and enters REWARD, where another click returns the prize and restarts.
 */
using UnityEngine;
using System.Collections;

public class BonusSceneManager : MonoBehaviour {
	public enum States {
		OFF,
		STARTING,
		RESTARTING,
		RUNNING,
		THROWING,
		HIGHLIGHTING,
		REWARD,
	}
	States state = States.STARTING;

	public GameObject wheel;
	public GameObject camera2D;
	public GameObject camera3D;
	public GameObject camera3DPosition;
	public GameObject MainGameUI;

	public GameObject axe;
	public GameObject axeMover;
	public GameObject axeStartPosition;
	public GameObject axeFinishPosition;

	/// <summary>
	/// Acceleration of 1000 per second reaches the 500 deg/s cap in about 0.5 s; the check runs
	/// before the add, so the speed can overshoot, for example 490 + 1000 × 0.02 = 510.
	/// </summary>
	float spinSpeed = 0f;
	float spinAcceleration = 1000f;
	float spinSpeedMax = 500f;

	public GameObject[] prizes;

	public GameObject highlightPrizePosition;
	GameObject awardedPrize;

	// Use this for initialization
	void Start () {
		StartBonusScene();
	}

	public void StartBonusScene()
	{
		state = States.STARTING;
		StartCoroutine(PositionCamera());
	}

	// Update is called once per frame
	void Update () {
		switch (state)
		{
		case States.STARTING:
			// STARTING repeats this reset every frame until PositionCamera switches the state to
			// RUNNING.
			spinSpeed = 0f;
			axeMover.transform.position = axeStartPosition.transform.position;
			// Parented to the manager so the axe does not turn with the wheel before the throw.
			axeMover.transform.parent = transform;
			break;
		case States.RESTARTING:
			spinSpeed = 0f;
			axeMover.transform.position = axeStartPosition.transform.position;
			axeMover.transform.parent = transform;
			state = States.RUNNING;
			break;
		case States.RUNNING:
			SpinWheel();
			if (Input.GetMouseButtonDown(0))
			{
				StartCoroutine(ThrowAxe());
				state = States.THROWING;
			}
			break;
		case States.THROWING:
			SpinWheel();
			break;
		// HIGHLIGHTING has no case, so the manual spin stops while the iTween wind-down turns the
		// wheel.
		case States.REWARD:
			if(Input.GetMouseButtonDown(0))
			{
				// Assumes the prize rests at its parent's origin.
				awardedPrize.transform.localPosition = Vector3.zero;
				state = States.RESTARTING;
			}
			break;
		}
	}

	void SpinWheel()
	{
		if (spinSpeed < spinSpeedMax)
		{
			spinSpeed += spinAcceleration * Time.deltaTime;
		}
		wheel.transform.Rotate(0, 0, Time.deltaTime * spinSpeed);
	}

	IEnumerator ThrowAxe()
	{
		// iTween RotateBy counts in revolutions, so the axe makes three full turns during its
		// one-second flight.
		iTween.RotateBy(axe, iTween.Hash("z", -3, "time", 1, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(axeMover, iTween.Hash("position", axeFinishPosition.transform.position, "time", 1, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(1f);
		// The axe now sticks to the wheel and turns with it.
		axeMover.transform.parent = wheel.transform;
		state = States.HIGHLIGHTING;
		// One extra revolution over 2.5 s, easing out to a stop.
		iTween.RotateBy(wheel, iTween.Hash("z", 1, "time", 2.5f, "easetype", iTween.EaseType.easeOutExpo));
		yield return new WaitForSeconds (2.5f);
		StartCoroutine(HighlightPrize());
	}

	IEnumerator PositionCamera()
	{
		yield return new WaitForSeconds(3f);
		MainGameUI.SetActive(false);
		iTween.MoveTo(camera3D, camera3DPosition.transform.position, 2f);
		yield return new WaitForSeconds(2f);
		state = States.RUNNING;
	}

	IEnumerator HighlightPrize()
	{
		// Picks the prize nearest the axe by world distance; an empty prize array leaves
		// awardedPrize unset.
		float distance = float.PositiveInfinity;
		foreach (GameObject go in prizes)
		{
			if ((axe.transform.position - go.transform.position).magnitude < distance)
			{
				awardedPrize = go;
				distance = (axe.transform.position - go.transform.position).magnitude;
			}
		}
		Vector3[] path = new Vector3[3];
		path[0] = awardedPrize.transform.position;
		// The midpoint dips 1.5 units down and 2 units back in z before the prize arrives at the
		// highlight point.
		path[1] = awardedPrize.transform.position - new Vector3(0f, 1.5f, 2f);
		path[2] = highlightPrizePosition.transform.position;
		iTween.MoveTo(awardedPrize, iTween.Hash("path", path, "time", 1, "easetype", iTween.EaseType.easeInOutQuad));
		yield return new WaitForSeconds(1f);
		state = States.REWARD;
	}
}
