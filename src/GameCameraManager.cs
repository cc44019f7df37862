using UnityEngine;

/// <summary>
/// Camera effects of the game scene, applied to the two 3D cameras that InteractionController
/// shakes (cam3dCont, cam3d2Cont) through their Camera3DControllers. Without a game scene there
/// is nothing to move.
/// </summary>
public class GameCameraManager
{
	private const float ZOOM_TIME = 0.15f;		// real seconds, as long as the slow-down
	private const float RESET_TIME = 0.25f;
	private const float SHAKE_AMOUNT = 0.1f;
	private const float ZOOM_POINT_FACTOR = 0.6f;	// share of the rest field of view when zooming on a point
	private const float ZOOM_CUT_FACTOR = 0.75f;	// same, on the last cut of a perfect group

	private static GameCameraManager instance;
	public static GameCameraManager Instance {
		get {
			if (instance == null) {
				instance = new GameCameraManager();
			}
			return instance;
		}
	}

	private static Camera3DController[] Cameras {
		get {
			InteractionController ic = InteractionController.singleton;
			if (ic == null) {
				return new Camera3DController[0];
			}
			return new Camera3DController[] { ic.cam3dCont, ic.cam3d2Cont };
		}
	}

	public void ShakeAll() {
		foreach (Camera3DController c in Cameras) {
			if (c != null) c.ShakeCamera(SHAKE_AMOUNT);
		}
	}

	public void ZoomPoint(Transform point) {
		foreach (Camera3DController c in Cameras) {
			if (c != null) {
				c.LookAt(point.position, RESET_TIME);
				c.ZoomBy(ZOOM_POINT_FACTOR, RESET_TIME);
			}
		}
	}

	public void Zoom(float fieldOfView) {
		foreach (Camera3DController c in Cameras) {
			if (c != null) c.Zoom(fieldOfView, ZOOM_TIME);
		}
	}

	public void ClearAllITweens() {
		foreach (Camera3DController c in Cameras) {
			if (c != null) c.StopAll();
		}
	}

	public void ResetAll() {
		foreach (Camera3DController c in Cameras) {
			if (c != null) c.ResetAll(RESET_TIME);
		}
	}

	/// <summary>
	/// The perfect-group camera: the view follows the axe through the playback.
	/// </summary>
	public void StartPerfect(GameObject axe) {
		foreach (Camera3DController c in Cameras) {
			if (c != null) c.Follow(axe.transform);
		}
	}

	public void Look(GameObject target, float time) {
		if (target == null) {
			return;
		}
		foreach (Camera3DController c in Cameras) {
			if (c != null) c.LookAt(target.transform.position, time);
		}
	}

	public void ZoomCut(float time) {
		foreach (Camera3DController c in Cameras) {
			if (c != null) c.ZoomBy(ZOOM_CUT_FACTOR, time);
		}
	}
}
