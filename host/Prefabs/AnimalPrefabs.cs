using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The level animals (the animal_name of each regular level in src/Resources/LevelDetailsXML, in level order):
	/// Animals/NAME, the animal as the levels toss it, and AnimalSummary/NAMESummary, its picture on the map's level
	/// details and the level summary. AnimalSummaryList entries are the Animals/NAME prefabs, as their names lead to
	/// the summaries. Also the animals living in the cabin.
	/// </summary>
	static class AnimalPrefabs
	{
		public static readonly string[][] Worlds = {
			new[] { "Rabbit", "Raccoon", "Squirrel", "Chipmunk", "Fox", "Owl" },
			new[] { "Badger", "Porcupine", "Deer", "Turtle", "Frog", "Otter", "Duck", "Goose", "Moose" },
			new[] { "Wolf", "Bear", "Lynx", "Eagle", "Bison", "Goat", "Ram", "Elk", "Cougar" },
			new[] { "Hawk" },
		};

		public static void Register()
		{
			foreach (string[] world in Worlds)
				foreach (string name in world)
				{
					Engine.RegisterPrefab("Animals/" + name, () => Tossed(name));
					Engine.RegisterPrefab("AnimalSummary/" + name + "Summary", () => Body(name + "Summary", name, null, 0, 0).gameObject);
				}
		}

		/// <summary>Fills the four world lists with the Animals/NAME prefabs, one per regular level.</summary>
		public static void FillSummaryList(AnimalSummaryList list)
		{
			GameObject[][] lists = new GameObject[Worlds.Length][];
			for (int w = 0; w < Worlds.Length; w++)
				lists[w] = System.Array.ConvertAll(Worlds[w], n => (GameObject)Resources.Load("Animals/" + n));
			list.world1AnimalList = lists[0];
			list.world2AnimalList = lists[1];
			list.world3AnimalList = lists[2];
			list.world4AnimalList = lists[3];
		}

		/// <summary>
		/// A cabin animal: its hat is saved under overrideImageName, its name as for every animal here; a body on
		/// the TossableItemCollider layer that HomeBaseAnimalAnnoyer's taps push. With no floor to stand on, it floats
		/// (no gravity) and drag brings a pushed animal back to rest.
		/// </summary>
		public static Animal Cabin(string name, Transform parent, float x, float y)
		{
			Animal a = Body(name, name, parent, x, y);
			a.isHomebaseAnimal = true;
			a.animalSound = K.Asset<AudioClip>("Audio/" + name.ToLower());
			a.gameObject.layer = LayerMask.NameToLayer("TossableItemCollider");
			a.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
			Rigidbody body = a.gameObject.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.drag = body.angularDrag = 4f;
			// Animal.SetHat switches each hat's parent, so every hat sits under a holder of its own.
			for (Hat h = Hat.Classy; h <= Hat.Warm; h++)
				K.Add<AnimalHat>("Hat", K.Obj("Hat" + h, a.transform, 0, 0.15f).transform, 0, 0).hatType = h;
			return a;
		}

		// The tossed animal: a tossable item of the Animal kind with a body and a collider to cut around.
		static GameObject Tossed(string name)
		{
			Animal a = Body(name, name, null, 0, 0);
			a.gameObject.tag = "AnimalID";
			a.animalSound = K.Asset<AudioClip>("Audio/" + name.ToLower());
			a.gameObject.AddComponent<Rigidbody>();
			K.Add<BoxCollider>("Collider", a.transform, 0, 0).gameObject.layer = LayerMask.NameToLayer("TossableItemCollider");
			TossableItem item = a.gameObject.AddComponent<TossableItem>();
			item.itemType = (int)TossableItem.TossableItemTypes.Animal;
			item.isLog = false;
			item.logRenderer = a.renderer;
			ItemPrefabs.AnimalZones(item);
			return a.gameObject;
		}

		// The parts every Animal uses: its sprite (the sash sprite is named after it), the sash, the idle and
		// reaction faces, and the centre the summary fanfare aims at.
		static Animal Body(string objectName, string name, Transform parent, float x, float y)
		{
			tk2dSprite sprite = K.Sprite(objectName, parent, x, y);
			sprite.Collection = Sprites(name);
			Animal a = sprite.gameObject.AddComponent<Animal>();
			a.overrideImageName = name;
			a.sashSprite = K.Sprite("Sash", a.transform, 0, -0.05f, -0.01f);
			a.sashSprite.Collection = Sprites(name + "None", name + "Bronze", name + "Silver", name + "Gold", name + "Plaidinum");
			a.nonReactionSprite = K.Sprite("Idle", a.transform, 0, 0, -0.01f);
			a.reactionSprite = K.Sprite("Reaction", a.transform, 0, 0, -0.01f);
			K.Obj("AnimalCenter", a.transform, 0, 0);
			return a;
		}

		public static tk2dSpriteCollectionData Sprites(params string[] names)
		{
			return new tk2dSpriteCollectionData { spriteDefinitions = System.Array.ConvertAll(names, n => new tk2dSpriteDefinition { name = n }) };
		}
	}
}
