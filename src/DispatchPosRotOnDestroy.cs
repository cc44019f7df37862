/*
 * As its object is destroyed, raises OnDestroyComplete with itself and its final world position
 * and Euler angles.
 */
using UnityEngine;

public class DispatchPosRotOnDestroy : MonoBehaviour {
	public delegate void TransformInfoEventHandler(DispatchPosRotOnDestroy item, Vector3 pos, Vector3 eulerAngles);
	public event TransformInfoEventHandler OnDestroyComplete;

	void OnDestroy() {
		OnDestroyComplete(this, transform.position, transform.eulerAngles);
	}
}
