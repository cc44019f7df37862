using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// ApparitionTest (prototype award reveal): a click brings in the star burst and the animal, shows the bronze,
	/// silver and gold tags in turn, gives the animal its gold sash and dance, and moves it onto the placard.
	/// Buck's speech bubble (BuckBubble) waits above the animal until something makes him speak.
	/// </summary>
	static class ApparitionTestScene
	{
		public static void Register()
		{
			Engine.RegisterScene("ApparitionTest", Build);
		}

		static void Build()
		{
			GameObject cam = K.Obj("Main Camera", null, 0, 0, -10);
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 3;

			ApparitionTest test = K.Add<ApparitionTest>("ApparitionTest", null, 0, 0);
			test.starBurst = Hidden(K.Plane("StarBurst", null, 0, 0, 2));
			test.bgYellow = Hidden(K.Plane("BgYellow", null, 0, 0, 3));
			test.animalContainer = K.Obj("AnimalContainer", null, 0, 0);
			test.animal = Beaver(test.animalContainer.transform);
			test.tags = K.Obj("Tags", null, 0, -4, -1);
			test.tagBronze = Tag("TagBronze", test.tags.transform, -1);
			test.tagSilver = Tag("TagSilver", test.tags.transform, 0);
			test.tagGold = Tag("TagGold", test.tags.transform, 1);
			test.overallStarParticles = Emitter("OverallStarParticles", null);
			test.placardPosition = K.Obj("PlacardPosition", null, 2, -1.5f).transform;
			test.placardPosition.localScale = Vector3.one * 0.5f;

			BuckBubble bubble = K.Add<BuckBubble>("BuckBubble", null, 0, 0, -2);
			bubble.bubbleOffset = new Vector3(0, 1.5f, -2);
			bubble.target = test.animal;
			K.Plane("Bubble", bubble.transform, 0, 0);
			bubble.textMesh = K.Text("BubbleText", bubble.transform, 0, 0, "");
		}

		static GameObject Hidden(Renderer r)
		{
			r.enabled = false;
			return r.gameObject;
		}

		// The summary animal: its sprite names the sash sprites ("Beaver" + award), a sash, and a dance clip.
		static GameObject Beaver(Transform parent)
		{
			Renderer r = K.Plane("Beaver", parent, -5, 0);
			GameObject go = r.gameObject;
			tk2dSprite body = go.AddComponent<tk2dSprite>();
			body.Collection = Collection("Beaver");
			Animal animal = go.AddComponent<Animal>();
			animal.sashSprite = K.Sprite("Sash", go.transform, 0, -0.3f, -0.1f);
			animal.sashSprite.Collection = Collection("BeaverBronze", "BeaverSilver", "BeaverGold", "BeaverPlaidinum");
			Animation dance = go.AddComponent<Animation>();
			dance.clip = K.Asset<AnimationClip>("Animations/animalDance");
			dance.playAutomatically = false;
			return go;
		}

		static tk2dSpriteCollectionData Collection(params string[] names)
		{
			tk2dSpriteCollectionData c = new tk2dSpriteCollectionData();
			c.spriteDefinitions = System.Array.ConvertAll(names, n => new tk2dSpriteDefinition { name = n });
			return c;
		}

		static GameObject Tag(string name, Transform parent, float x)
		{
			GameObject tag = K.Plane(name, parent, x, 0).gameObject;
			Emitter("starparticles", tag.transform);
			return tag;
		}

		static GameObject Emitter(string name, Transform parent)
		{
			ParticleEmitter e = K.Add<ParticleEmitter>(name, parent, 0, 0);
			e.emit = false;
			return e.gameObject;
		}
	}
}
