/*
 * Rocks the object about z by rotationAmount in an endless ping-pong. Each leg takes rotationTime,
 * eases in and out, and is unaffected by Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class SlowRotation : MonoBehaviour
{

	public float rotationAmount = -0.01f;
	public float rotationTime = 0.5f;

	// Use this for initialization
	void Start()
	{
		Hashtable args = new Hashtable();
		args.Add("amount", Vector3.forward * rotationAmount);
		args.Add("looptype", iTween.LoopType.pingPong);
		args.Add("time", rotationTime);
		args.Add("ignoretimescale", true);
		args.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateBy(gameObject, args);
	}
}
