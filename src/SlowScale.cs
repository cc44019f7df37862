/*
 * Pulses the local scale in an endless ping-pong between the starting scale and a uniform scale of
 * amount. Each leg takes time and is unaffected by Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class SlowScale : MonoBehaviour
{

    public float amount;
    public float time;

    // Use this for initialization
    void Start()
    {
		Hashtable args = new Hashtable();
		args.Add("scale", Vector3.one * amount);
		args.Add("looptype", iTween.LoopType.pingPong);
		args.Add("time", time);
		args.Add("islocal", true);
		args.Add("ignoretimescale", true);
		args.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.ScaleTo(gameObject, args);
    }
}
