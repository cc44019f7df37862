// Stand-in for UnityEngine's Camera (engine not available here): perspective/orthographic projection between world and screen; draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>Every enabled camera of an active object.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				}
				return list.ToArray();
			}
		}

		// Half the view height at a distance along the view direction.
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * MathF.PI / 360f);
		}

		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		/// <summary>Screen pixels (origin bottom left); z is the distance along the view direction.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float x = Dot(d, t.right), y = Dot(d, t.up), z = Dot(d, t.forward);
			float h = HalfHeight(z), w = h * aspect;
			return new Vector3((x / w + 1f) * 0.5f * Screen.width, (y / h + 1f) * 0.5f * Screen.height, z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float h = HalfHeight(position.z);
			float x = (position.x / Screen.width * 2f - 1f) * h * aspect;
			float y = (position.y / Screen.height * 2f - 1f) * h;
			return t.position + t.right * x + t.up * y + t.forward * position.z;
		}

		/// <summary>A ray from the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction.normalized);
		}
	}
}
