using UnityEngine;

public class OrientUp : MonoBehaviour
{
    private Transform focus;

    void Awake()
    {
        // Needs a grandparent. Unparenting frees this object from the parent's rotation, and
        // Update copies only position and y/z angles, so x tilt stays zero.
        focus = transform.parent.parent;
        transform.parent = null;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = focus.position;
        transform.localRotation = Quaternion.Euler(0, focus.localEulerAngles.y, focus.localEulerAngles.z);
    }

}
