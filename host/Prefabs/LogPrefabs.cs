using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// GameScene/Log, the standard log (catalogue index 0), and GameScene/SplitLog&lt;type&gt;, the pooled split logs.
	/// The log lies along x (0.8 by 0.22): its cut zones are trigger boxes on their layers, each a child of the body:
	/// Start1 above with Exit1 below for a downward cut, Start2 below with Exit2 above for an upward one, Inner on the
	/// log itself, Outer round them all, and the solid "Body" on TossableItemCollider.
	/// </summary>
	static class LogPrefabs
	{
		const float Length = 0.8f, Thickness = 0.22f, Band = 0.15f;
		// The one material every split-log piece draws with.
		public const string SplitLogMaterial = "Materials/log_split";

		public static void Register()
		{
			Engine.RegisterPrefab("GameScene/Log", Log);
			foreach (LogPoolManager.SplitLogType type in new[] { LogPoolManager.SplitLogType.Basic, LogPoolManager.SplitLogType.FourWay,
				LogPoolManager.SplitLogType.L, LogPoolManager.SplitLogType.H, LogPoolManager.SplitLogType.U })
				Engine.RegisterPrefab("GameScene/SplitLog" + type, () => SplitLog(type));
		}

		static GameObject Log()
		{
			Renderer r = K.Plane("Log", null, 0, 0);
			GameObject log = r.gameObject;
			log.layer = LayerMask.NameToLayer("3DAboveLine");
			log.AddComponent<Rigidbody>().mass = 1;
			TossableItem item = log.AddComponent<TossableItem>();
			item.itemType = (int)TossableItem.TossableItemTypes.Log;
			item.splitLogType = LogPoolManager.SplitLogType.Basic;
			item.logRenderer = r;
			item.logMat = r.sharedMaterial;
			item.intermediateCutVisuals = new Renderer[0];
			VisualChangeItem look = log.AddComponent<VisualChangeItem>();
			look.disableRenderersOnCut = new Renderer[0];

			float edge = (Thickness + Band) / 2;
			Zone("Body", log, "TossableItemCollider", 0, Length, Thickness).isTrigger = false;
			Zone("Inner", log, "TossableItemInner", 0, Length, Thickness);
			Zone("Start1", log, "TossableItemStart", edge, Length, Band);
			Zone("Exit1", log, "TossableItemExit", -edge, Length, Band);
			Zone("Start2", log, "TossableItemStart", -edge, Length, Band);
			Zone("Exit2", log, "TossableItemExit", edge, Length, Band);
			Zone("Outer", log, "TossableItemOuter", 0, Length + 0.2f, Thickness + 2 * Band + 0.2f);
			return log;
		}

		// A trigger box centred at local height y, thin in depth: the swipe runs in the plane z 5, and the ray from the
		// camera through the finger then meets only the zones under the finger, not the sides of its neighbours.
		static BoxCollider Zone(string name, GameObject log, string layer, float y, float width, float height)
		{
			BoxCollider box = K.Add<BoxCollider>(name, log.transform, 0, y);
			box.gameObject.layer = LayerMask.NameToLayer(layer);
			box.size = new Vector3(width, height, 0.1f);
			box.isTrigger = true;
			return box;
		}

		// Pieces side by side, each pushed outward by SplitLogForce; they start kinematic and fade out after the playback.
		static GameObject SplitLog(LogPoolManager.SplitLogType type)
		{
			int pieces = type == LogPoolManager.SplitLogType.Basic || type == LogPoolManager.SplitLogType.H ? 2 : type == LogPoolManager.SplitLogType.L ? 3 : 4;
			GameObject go = new GameObject("SplitLog" + type);
			SplitLogController split = go.AddComponent<SplitLogController>();
			split.splitLogType = type;
			split.nubSpecifics = split.leafSpecifics = split.nubTallSpecifics = split.leafTallSpecifics = new GameObject[0];
			split.splitLogChildren = new SplitLogForce[pieces];
			for (int i = 0; i < pieces; i++)
			{
				float side = i % 2 == 0 ? -1 : 1;
				Renderer r = K.Plane("Piece" + (i + 1), go.transform, side * Length / 4, 0);
				r.gameObject.layer = LayerMask.NameToLayer("3DBelowLine");
				r.sharedMaterial = K.Asset<Material>(SplitLogMaterial);
				r.gameObject.AddComponent<Rigidbody>();
				SplitLogForce force = r.gameObject.AddComponent<SplitLogForce>();
				force.force = new Vector3(side * 600, 400, 0);
				force.randomForceAxis = new Vector3(0.2f, 0.2f, 0);
				force.randomTorqueAxis = Vector3.forward;
				force.splitLogRenderers = new[] { r };
				split.splitLogChildren[i] = force;
			}
			return go;
		}
	}
}
