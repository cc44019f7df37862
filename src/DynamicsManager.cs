/*
 * Sets the global Physics.gravity for every gravity-using rigidbody: a light downward pull on the
 * title screen (-3) and home base (-2), a much stronger -20 in gameplay, or any vector given.
 */
using UnityEngine;

public class DynamicsManager {

	private static Vector3 TITLESCREEN_GRAVITY = new Vector3(0f, -3f, 0f);
	private static Vector3 HOMEBASE_GRAVITY = new Vector3(0f, -2f, 0f);
	private static Vector3 GAME_GRAVITY = new Vector3(0f, -20f, 0f);

	public static void SetTitleScreenGravity() {
		SetSpecificGravity(TITLESCREEN_GRAVITY);
	}

	public static void SetHomeBaseGravity() {
		SetSpecificGravity(HOMEBASE_GRAVITY);
	}

	public static void SetGameGravity() {
		SetSpecificGravity(GAME_GRAVITY);
	}

	public static void SetSpecificGravity(Vector3 newGravity) {
		Physics.gravity = newGravity;
	}

}
