using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The pop-ups VisualMessageManager spawns at a cut (GameScene/PopCombo, PopFailure, PopHitEffect, PopBonusSwipe,
	/// CheckMark), drawn with the logs on 3DAboveLine, and GameScene/Banner, the UI banner LogTosser and the syrup
	/// message use: its two clips (slow, fast) end in the AnimationComplete event that removes it.
	/// </summary>
	static class PopPrefabs
	{
		public static void Register()
		{
			Engine.RegisterPrefab("GameScene/PopCombo", () =>
			{
				PopCombo pop = Pop<PopCombo>("PopCombo");
				pop.pop = pop.transform.GetChild(0).gameObject;
				pop.comboMaterials = new Material[7];
				for (int i = 0; i < 7; i++)
					pop.comboMaterials[i] = K.Asset<Material>("Pops/combo" + (i + 2));
				return pop.gameObject;
			});
			Engine.RegisterPrefab("GameScene/PopFailure", () =>
			{
				PopFailure pop = Pop<PopFailure>("PopFailure");
				pop.pop = pop.transform.GetChild(0).gameObject;
				return pop.gameObject;
			});
			Engine.RegisterPrefab("GameScene/PopHitEffect", () =>
			{
				PopHitEffect pop = Pop<PopHitEffect>("PopHitEffect");
				pop.pop = pop.transform.GetChild(0).gameObject;
				pop.t = pop.transform;
				pop.popSprite = pop.pop.AddComponent<tk2dSprite>();
				pop.names = new[] { "hit_chop", "hit_whack", "hit_thwack" };
				pop.popSprite.Collection = AnimalPrefabs.Sprites(pop.names);
				pop.pop.AddComponent<Animation>().AddClip(Clip("SplitHUDPop", 1.5f, null), "SplitHUDPop");
				return pop.gameObject;
			});
			Engine.RegisterPrefab("GameScene/PopBonusSwipe", () =>
			{
				PopBonusSwipe pop = Pop<PopBonusSwipe>("PopBonusSwipe");
				pop.pop = pop.transform.GetChild(0).gameObject;
				pop.blueMat = K.Asset<Material>("Pops/bonus_blue");
				pop.yellowMat = K.Asset<Material>("Pops/bonus_yellow");
				pop.redMat = K.Asset<Material>("Pops/bonus_red");
				return pop.gameObject;
			});
			Engine.RegisterPrefab("GameScene/CheckMark", () => Layered(K.Plane("CheckMark", null, 0, 0).gameObject, "3DAboveLine"));
			Engine.RegisterPrefab("GameScene/Banner", () =>
			{
				Banner banner = K.Add<Banner>("Banner", null, 0, 0.4f, -1);
				banner.bannerText = K.Text("BannerText", banner.transform, 0, 0, "");
				Animation a = banner.gameObject.AddComponent<Animation>();
				a.AddClip(Clip("BannerFast", 1.5f, "AnimationComplete"), "BannerFast");
				a.clip = Clip("BannerSlow", 2.5f, "AnimationComplete");
				a.playAutomatically = false;
				return Layered(banner.gameObject, "UI");
			});
		}

		// A root with the pop script and its picture, the child "Pop".
		static T Pop<T>(string name) where T : Component
		{
			T pop = K.Add<T>(name, null, 0, 0);
			K.Plane("Pop", pop.transform, 0, 0);
			Layered(pop.gameObject, "3DAboveLine");
			return pop;
		}

		static GameObject Layered(GameObject go, string layer)
		{
			Layers.ChangeLayersRecursively(go.transform, LayerMask.NameToLayer(layer));
			return go;
		}

		/// <summary>A clip of the given length, with the event at its end when one is named.</summary>
		public static AnimationClip Clip(string name, float length, string endEvent)
		{
			AnimationClip clip = new AnimationClip { name = name, length = length };
			if (endEvent != null)
				clip.AddEvent(new AnimationEvent { time = length, functionName = endEvent });
			return clip;
		}
	}
}
