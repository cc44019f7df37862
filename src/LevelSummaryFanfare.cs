/*
 * Plays the award reveal on the level summary screen. Play loads the level's summary animal into a
 * UI container. If no higher award was earned it places the animal on the placard at once;
 * otherwise a timed coroutine steps the background colour and the tier tags through each newly
 * reached tier. Both paths end by sizing the container to placardPosition, setting
 * tk2dButton.currentMenuIndex to 1 and calling levelSummary.FanfareIsComplete. LoadAnimal must run
 * first because both paths read the animal field it sets, and every tier check compares
 * AwardStatuses values as ordered tiers.
 */
using UnityEngine;
using System.Collections;

public class LevelSummaryFanfare : MonoBehaviour {
	public GameObject starBurst;
	public GameObject animalContainer;
	public GameObject tags;
	public GameObject tagInactive;
	public GameObject tagBronze;
	public GameObject tagSilver;
	public GameObject tagGold;
	public GameObject tagPlaidinum;
	public GameObject overallStarParticles;
	public Transform placardPosition;

	public GameObject backgroundPlane;
	public Color startColor;
	public Color bronzeColor;
	public Color silverColor;
	public Color goldColor;
	public Color plaidColor;
	
	public AnimalSummaryList animalSummaryList;
	public AnimationClip animalDance;
	public GameObject animal;
	
	public LevelSummary levelSummary;

	/// <summary>
	/// Makes Play take effect once per instance, which also keeps LoadAnimal's multiplicative
	/// scaling from compounding.
	/// </summary>
	bool started = false;
	
	public void Play(int world, int level, LevelDetailsObject.AwardStatuses oldStatus, LevelDetailsObject.AwardStatuses newStatus) {
		if (!started) {
			TimeManager.SetMenuTime();
			
			started = true;
			
			LoadAnimal(world, level, oldStatus, newStatus);
			
			// Equal statuses take this path too, so replaying a level at the same tier gets no
			// fanfare, only the direct placement.
			if (oldStatus>=newStatus) {
				PlaceAnimal();
			} else {
				StartCoroutine( StartAnimation(oldStatus, newStatus) );
			}
		}
	}
	
	void LoadAnimal(int world, int level, LevelDetailsObject.AwardStatuses oldStatus, LevelDetailsObject.AwardStatuses newStatus) {
		// Level numbers are 1-based, so level 3 reads index 2 of the world's list; the summary
		// prefab is found by appending "Summary" to that prefab's name under the AnimalSummary
		// resources folder.
		GameObject animalPrefab = animalSummaryList.GetWorldList(world)[level-1];
		GameObject animalSummaryPrefab = (GameObject) Resources.Load("AnimalSummary/" + animalPrefab.name + "Summary");
		animal = (GameObject) Instantiate(animalSummaryPrefab, Vector3.zero, Quaternion.identity);
		animal.name = "Animal";
		animal.transform.parent = animalContainer.transform;
		animal.transform.localPosition = Vector3.zero;
		animal.transform.localScale *= 1.85f;
		
		// This multiplies the container's current scale, so together with the 1.85 above the
		// animal shows at about 2.78 times its prefab scale relative to the container's parent.
		animalContainer.transform.localScale *= 1.5f;
		
		// Tapping the animal through the UI camera sends "clickAnimal" to the animal object
		// itself.
		animal.AddComponent<tk2dButton>();
		tk2dButton button = animal.GetComponent<tk2dButton>();
		button.viewCamera = InteractionController.singleton.uiCamera;
		button.targetObject = animal;
		button.messageName = "clickAnimal";
		
		// The dance is registered but not auto-played; the coroutine starts it at the sash moment
		// through animal.animation.
		Animation dance = animal.AddComponent<Animation>();
		dance.playAutomatically = false;
		dance.AddClip(animalDance, "animalDance");
		dance.clip = animalDance;

		Animal animalScript = animal.GetComponent<Animal>();
		
		// The sash first shows the old award and is upgraded to newStatus only after the tier
		// reveal; any award above None lifts the silhouette straight away.
		animalScript.SetSashBasedOnAwardStatus(oldStatus);
		if(newStatus > LevelDetailsObject.AwardStatuses.None){
			animalScript.SetSilhouette(false);
		}
		
		// The whole hierarchy moves to the UI layer, the same layer group as the uiCamera that the
		// button uses.
		Layers.ChangeLayersRecursively(animal.transform, LayerMask.NameToLayer("UI"));
	}
	
	IEnumerator StartAnimation(LevelDetailsObject.AwardStatuses oldStatus, LevelDetailsObject.AwardStatuses newStatus) {
		// Held at -2 for the whole fanfare and set back to 1 at the end, the same value
		// PlaceAnimal sets.
		tk2dButton.currentMenuIndex = -2;
		// The source is kept so the intro music can be stopped before the loop starts at the end.
		AudioSource fanfareMusicStart = AudioManager.Singleton.Play(Sounds.Singleton.fanfareMusicStart);
		
		// The star burst starts fully transparent, then fades to half alpha while growing to scale
		// 35.
		starBurst.renderer.enabled = true;
		starBurst.renderer.material.color = new Color(1,1,1,0);
		iTween.FadeTo(starBurst, 0.5f, 0.2f);
		iTween.ScaleTo(starBurst, iTween.Hash("scale", Vector3.one * 35, "time", 0.4f));
		backgroundPlane.renderer.enabled = true;
		backgroundPlane.renderer.material.color = startColor;
		
		// The animal pops in from zero scale with an overshoot, ignoring time scale.
		iTween.ScaleFrom(animal, iTween.Hash("scale", Vector3.zero, "time", 0.4f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));
		
		yield return new WaitForSeconds(0.3f);
		
		// All tier tags start hidden so each one appears only when its block reaches it; the tags
		// group then slides to y 0.65.
		tagBronze.renderer.enabled = false;
		tagSilver.renderer.enabled = false;
		tagGold.renderer.enabled = false;
		tagPlaidinum.renderer.enabled = false;
		iTween.MoveTo(tags, iTween.Hash("y", 0.65f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		
		yield return new WaitForSeconds(0.6f);
		
		// Each tier block runs only when oldStatus is below that tier, so already-held tiers are
		// skipped; the bronze block does not check newStatus, since the coroutine runs only when
		// newStatus is above oldStatus.
		if (oldStatus<LevelDetailsObject.AwardStatuses.Bronze) {
			iTween.ColorTo(backgroundPlane, iTween.Hash("color", bronzeColor, "time", 0.25f, "ignoretimescale", true));
			// Each tag flies in from its own local offset: bronze from the left (-1), silver and
			// plaidinum from the centre, gold from the right (1).
			iTween.MoveFrom(tagBronze, iTween.Hash("position", new Vector3(-1, 1, -1), "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
			tagBronze.renderer.enabled = true;
			
			yield return new WaitForSeconds(0.2f);
			
			AudioManager.Singleton.Play(Sounds.Singleton.fanfareBronze);
			
			iTween.ScaleTo(tagBronze, iTween.Hash("scale", Vector3.one * 2, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
			tagBronze.transform.FindChild("starparticles").particleEmitter.emit = true;
			iTween.PunchScale(tagBronze, Vector3.one * 3, 0.4f);
			
			yield return new WaitForSeconds(0.6f);
		}
		
		if (oldStatus<LevelDetailsObject.AwardStatuses.Silver && newStatus>=LevelDetailsObject.AwardStatuses.Silver) {
			iTween.ColorTo(backgroundPlane, iTween.Hash("color", silverColor, "time", 0.25f, "ignoretimescale", true));
			// The inactive tag grows to the size of the tier tag that is about to land.
			iTween.ScaleTo(tagInactive, iTween.Hash("scale", tagSilver.transform.localScale, "time", 0.25f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));

			yield return new WaitForSeconds(0.25f);

			iTween.MoveFrom(tagSilver, iTween.Hash("position", new Vector3(0, 1, -1), "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
			tagSilver.renderer.enabled = true;
			
			yield return new WaitForSeconds(0.2f);

			AudioManager.Singleton.Play(Sounds.Singleton.fanfareSilver);

			// The previous tier's tag is hidden once the new one lands, so only the highest
			// reached tag stays visible.
			tagBronze.renderer.enabled = false;
			iTween.ScaleTo(tagSilver, iTween.Hash("scale", Vector3.one * 2, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
			tagSilver.transform.FindChild("starparticles").particleEmitter.emit = true;
			iTween.PunchScale(tagSilver, Vector3.one * 4, 0.8f);
			
			yield return new WaitForSeconds(0.6f);
		}
		
		if (oldStatus<LevelDetailsObject.AwardStatuses.Gold && newStatus>=LevelDetailsObject.AwardStatuses.Gold) {
			iTween.ColorTo(backgroundPlane, iTween.Hash("color", goldColor, "time", 0.25f, "ignoretimescale", true));
			iTween.ScaleTo(tagInactive, iTween.Hash("scale", tagGold.transform.localScale, "time", 0.25f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));

			yield return new WaitForSeconds(0.25f);

			iTween.MoveFrom(tagGold, iTween.Hash("position", new Vector3(1, 1, -1), "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
			tagGold.renderer.enabled = true;
			
			yield return new WaitForSeconds(0.2f);

			AudioManager.Singleton.Play(Sounds.Singleton.fanfareGold);

			tagSilver.renderer.enabled = false;
			iTween.ScaleTo(tagGold, iTween.Hash("scale", Vector3.one * 2, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
			tagGold.transform.FindChild("starparticles").particleEmitter.emit = true;
			iTween.PunchScale(tagGold, Vector3.one * 5, 1);
			
			yield return new WaitForSeconds(0.6f);
		}

		if (oldStatus<LevelDetailsObject.AwardStatuses.Plaidinum && newStatus>=LevelDetailsObject.AwardStatuses.Plaidinum) {
			iTween.ColorTo(backgroundPlane, iTween.Hash("color", plaidColor, "time", 0.25f, "ignoretimescale", true));
			iTween.ScaleTo(tagInactive, iTween.Hash("scale", tagPlaidinum.transform.localScale, "time", 0.25f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutBack));

			yield return new WaitForSeconds(0.25f);

			iTween.MoveFrom(tagPlaidinum, iTween.Hash("position", new Vector3(0, 1, -1), "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
			tagPlaidinum.renderer.enabled = true;
			
			yield return new WaitForSeconds(0.2f);

			AudioManager.Singleton.Play(Sounds.Singleton.fanfarePlaidinum);

			tagGold.renderer.enabled = false;
			iTween.ScaleTo(tagPlaidinum, iTween.Hash("scale", Vector3.one * 2, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
			tagPlaidinum.transform.FindChild("starparticles").particleEmitter.emit = true;
			iTween.PunchScale(tagPlaidinum, Vector3.one * 5, 1);
			
			yield return new WaitForSeconds(0.6f);
		}
		
		// Once every earned tier has been shown, the tags group drops back to local y 0 and is
		// deactivated after the 0.7 s wait.
		iTween.MoveTo(tags, iTween.Hash("y", 0, "islocal", true, "time", 0.7f, "easetype", iTween.EaseType.easeInBack));

		yield return new WaitForSeconds(0.7f);
		
		// The sash now switches to the new award, together with the sash sound, the star particles
		// and the dance.
		animal.GetComponent<Animal>().SetSashBasedOnAwardStatus(newStatus);
		AudioManager.Singleton.Play(Sounds.Singleton.fanfareSashMoment);
		
		tags.SetActive(false);
		overallStarParticles.particleEmitter.Emit();
		animal.animation.Play();
		
		yield return new WaitForSeconds(1.3f);
		
		iTween.ScaleTo(starBurst, iTween.Hash("scale", 0, "time", 0.3f));
		iTween.FadeTo(starBurst, 0, 0.1f);
		iTween.FadeTo(backgroundPlane, 0, 0.1f);
		
		Transform animalCenter = animal.transform.FindChild("AnimalCenter");
		// The container is moved so that AnimalCenter, at its current offset, lands on
		// placardPosition. For example, with the animal at (0,0,0), its centre at (0,0.5,0) and
		// the placard at (2,1,0), the end position is (2,0.5,0).
		Vector3 endPosition = placardPosition.position + (animal.transform.position - animalCenter.position);
		
		iTween.MoveTo(animalContainer, iTween.Hash("position", endPosition, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuint));
		iTween.ScaleTo(animalContainer, iTween.Hash("scale", placardPosition.transform.localScale, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuad));
		yield return new WaitForSeconds(0.3f);
		
		starBurst.renderer.enabled = false;
		backgroundPlane.renderer.enabled = false;
		// The menu index is restored once the star burst and background are hidden.
		tk2dButton.currentMenuIndex = 1;
		
		// The intro music stops here so it doesn't overlap the fanfare loop.
		fanfareMusicStart.Stop();
		AudioManager.Singleton.Play(Sounds.Singleton.fanfareMusicLoop, 1.0f, 1.0f, true);
		
		// This tells the summary screen that the fanfare has finished, the same hand-off
		// PlaceAnimal makes.
		levelSummary.FanfareIsComplete();
	}
	
	/// <summary>
	/// This uses the same placard target as the coroutine, but the container is set there at once
	/// and only grows in from zero over 0.5 s.
	/// </summary>
	void PlaceAnimal() {
		Transform animalCenter = animal.transform.FindChild("AnimalCenter");
		Vector3 endPosition = placardPosition.position + (animal.transform.position - animalCenter.position);
		animalContainer.transform.position = endPosition;
		animalContainer.transform.localScale = placardPosition.transform.localScale;
		iTween.ScaleFrom(animalContainer, Vector3.zero, 0.5f);
		tk2dButton.currentMenuIndex = 1;
		
		levelSummary.FanfareIsComplete();
	}
}
