/*
 * Empty component with no behaviour beyond MonoBehaviour's own.
 */
using UnityEngine;

public class GroupItem : MonoBehaviour {
}
