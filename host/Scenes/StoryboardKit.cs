using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>What the five storyboard scenes share: the SB driver with its camera, fades, skip hint and loading plane, the slides, animated props.</summary>
	static class StoryboardKit
	{
		/// <summary>The SB object: an orthographic camera 12 units high, the story holder, both fade planes, the skip hint and the loading plane.</summary>
		public static SB Sb()
		{
			Camera cam = K.MainCamera();
			cam.orthographicSize = 6;
			SB sb = K.Add<SB>("SB", null, 0, 0);
			sb.storyboardCamera = cam;
			sb.storyHolder = K.Obj("StoryHolder", null, 0, 0).transform;
			sb.fadePlane = K.Plane("FadePlane", null, 0, 0, -5);
			sb.fadePlaneWhite = K.Plane("FadePlaneWhite", null, 0, 0, -5.1f);
			sb.fadePlaneWhite.enabled = false;
			sb.tapToSkipText = K.Text("TapToSkip", null, 0, -5, "");
			sb.tapToSkipTextBG = K.Plane("TapToSkipBG", null, 0, -5, -5.2f);
			sb.loadingPlane = K.Plane("LoadingPlane", null, 0, 0, -6);
			sb.loadingPlane.enabled = false;
			return sb;
		}

		/// <summary>n full-screen slides (16 x 12) named Slide0.., each a little nearer the camera than the one before.</summary>
		public static Renderer[] Slides(Transform parent, int n)
		{
			Renderer[] r = new Renderer[n];
			for (int i = 0; i < n; i++)
			{
				r[i] = K.Plane("Slide" + i, parent, 0, 0, -0.01f * i);
				r[i].transform.localScale = new Vector3(16, 12, 1);
			}
			return r;
		}

		/// <summary>A placeholder plane.</summary>
		public static GameObject Prop(string name, Transform parent, float x = 0, float y = 0)
		{
			return K.Plane(name, parent, x, y, -1).gameObject;
		}

		/// <summary>Gives go an Animation whose default clip (named after go) plays only when a script asks.</summary>
		public static GameObject Animate(GameObject go)
		{
			Animation a = go.AddComponent<Animation>();
			a.playAutomatically = false;
			a.clip = K.Asset<AnimationClip>("Storyboards/" + go.name);
			return go;
		}
	}
}
