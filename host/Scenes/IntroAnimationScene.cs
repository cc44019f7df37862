using System.Collections.Generic;
using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// IntroAnimation: the animatic, loaded over the home base's loading screen (or opened directly). Everything lives
	/// under "IntroAnimation", AnimaticManager's container, on the TransparentFX layer its own camera draws. "Animatic"
	/// holds AnimaticManager and FrameSetter with the narration (an AudioSource whose time clocks the frames, 24 a
	/// second) and the animation that plays from the load; FrameSetter.Run rewinds it with the audio, and its end event
	/// calls WhiteOut. The frames come from nine atlases: Jack ("jack1".."jack192", the dictionary key is frame + 1),
	/// the axe lighting over his last seconds, and the still background.
	/// </summary>
	static class IntroAnimationScene
	{
		const float Fps = 24, Seconds = 8;
		const int Frames = (int)(Fps * Seconds), Atlases = 9;

		public static void Register()
		{
			Engine.RegisterScene("IntroAnimation", Build);
		}

		static void Build()
		{
			GameObject root = new GameObject("IntroAnimation");
			Transform r = root.transform;
			Camera cam = K.Add<Camera>("AnimaticCamera", r, 0, 0, -10);
			cam.orthographic = true;
			cam.orthographicSize = 1;
			cam.cullingMask = 1 << LayerMask.NameToLayer("TransparentFX");

			AnimaticManager manager = K.Add<AnimaticManager>("Animatic", r, 0, 0);
			GameObject m = manager.gameObject;
			manager.everythingContainer = root;
			manager.sceneCamera = cam;
			manager.audioListener = cam.gameObject.AddComponent<AudioListener>();
			manager.explosion = K.Asset<AudioClip>("Audio/animatic_explosion");
			AudioSource narration = m.AddComponent<AudioSource>();
			narration.playOnAwake = false;
			narration.clip = K.Asset<AudioClip>("Audio/intro_animatic");
			narration.clip.length = Seconds + 0.5f;
			m.AddComponent<Animation>().clip = PopPrefabs.Clip("IntroAnimatic", Seconds, "WhiteOut");
			manager.frameSetter = m.AddComponent<FrameSetter>();
			manager.frameSetter.fps = Fps;

			AtlasRenderer atlases = K.Add<AtlasRenderer>("AtlasRenderer", m.transform, 0, 0);
			atlases.material = K.Asset<Material>("Materials/animatic");
			List<AtlasValue>[] maps = new List<AtlasValue>[Atlases];
			for (int i = 0; i < Atlases; i++)
				maps[i] = new List<AtlasValue>();
			for (int f = 1; f <= Frames; f++)
			{
				maps[(f - 1) * (Atlases - 1) / Frames].Add(Image("jack" + f, new Rect(-0.5f, -0.8f, 1, 1.6f)));
				if (f > Frames - 2 * Fps)
					maps[Atlases - 1].Add(Image("axeLight" + f, new Rect(-0.3f, 0, 0.6f, 0.8f)));
			}
			maps[Atlases - 1].Add(Image("background", new Rect(-1.33f, -1, 2.66f, 2)));
			atlases.atlases = System.Array.ConvertAll(maps, map => new AtlasInfo { map = map.ToArray() });

			StaticImage background = K.Add<MeshRenderer>("Background", m.transform, 0, 0, 2).gameObject.AddComponent<StaticImage>();
			background.atlasRenderer = atlases;
			background.imageName = "background";

			AnimationPlayer jack = K.Add<AnimationPlayer>("Jack", m.transform, 0, 0);
			jack.atlasRenderer = atlases;
			jack.prefixes = new[] { "jack", "axeLight" };
			jack.targets = new MeshFilter[2];
			jack.targetRenderers = new Renderer[2];
			for (int i = 0; i < 2; i++)
			{
				jack.targetRenderers[i] = K.Add<MeshRenderer>("Frame" + i, jack.transform, 0, 0);
				jack.targets[i] = jack.targetRenderers[i].gameObject.AddComponent<MeshFilter>();
			}

			// Trees scrubbed by frame number as clip seconds, so their clip runs one second a frame.
			Animation trees = K.Plane("Trees", m.transform, 0, -0.6f, 1).gameObject.AddComponent<Animation>();
			trees.clip = PopPrefabs.Clip("IntroTrees", Frames, null);
			trees.playAutomatically = false;
			trees.gameObject.AddComponent<AnimationClipPlayer>();
			Layers.ChangeLayersRecursively(r, LayerMask.NameToLayer("TransparentFX"));
		}

		static AtlasValue Image(string name, Rect vert)
		{
			return new AtlasValue { name = name, uv = new Rect(0, 0, 1, 1), vert = vert };
		}
	}
}
