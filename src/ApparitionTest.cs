/*
 * Plays a test award sequence on the first mouse click. A star burst and yellow background fade in
 * while the animal slides to x = 0. Then the bronze, silver and gold tags drop in one after
 * another, each hiding the previous one and emitting star particles. Finally the animal gets a
 * sash, and its container moves and scales onto the placard.
 */
using UnityEngine;
using System.Collections;

public class ApparitionTest : MonoBehaviour {
	
	public GameObject
		starBurst,
		animal,
		animalContainer,
		tags,
		tagBronze,
		tagSilver,
		tagGold,
		overallStarParticles;
	
	public Transform placardPosition;
	
	public GameObject bgYellow;

	/// <summary>
	/// Set on the first click so that later clicks in Update don't start Go a second time.
	/// </summary>
	private bool started;

	void Start()
	{
		TimeManager.SetMenuTime();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0) && !started)
		{
			started = true;
			StartCoroutine(Go());
		}
	}
	
	IEnumerator Go()
	{
		starBurst.renderer.enabled = true;
		// Alpha starts at 0 so that the following FadeTo raises it to 0.5 over 0.2 seconds.
		starBurst.renderer.material.color = new Color(1, 1, 1, 0);
		iTween.FadeTo(starBurst, .5f, 0.2f);
		iTween.ScaleTo(starBurst, iTween.Hash("scale", Vector3.one * 20, "time", 0.4f));
		
		bgYellow.renderer.enabled = true;
		iTween.FadeTo(bgYellow, .5f, 0.2f);

		iTween.MoveTo(animal, iTween.Hash("x", 0f, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		
		yield return new WaitForSeconds(0.4f);
		
		// All three tags are hidden before the tag group moves, so each one appears only when its
		// own step turns it on.
		tagBronze.renderer.enabled = false;
		tagSilver.renderer.enabled = false;
		tagGold.renderer.enabled = false;
		
		iTween.MoveTo(tags, iTween.Hash("y", .6f, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		
		yield return new WaitForSeconds(0.9f);
		
		// MoveFrom starts the tag at this local offset and eases it back to its current place, so
		// the tag arrives from up and to the left.
		iTween.MoveFrom(tagBronze, iTween.Hash("position", new Vector3(-1f, 1f, -1f), "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
		tagBronze.renderer.enabled = true;

		yield return new WaitForSeconds(0.2f);

		iTween.ScaleTo(tagBronze, iTween.Hash("scale", Vector3.one * 2, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
		tagBronze.transform.FindChild("starparticles").particleEmitter.emit = true;
		iTween.PunchScale(tagBronze, Vector3.one * 3, 0.4f);
		
		yield return new WaitForSeconds(1f);
		
		iTween.MoveFrom(tagSilver, iTween.Hash("position", new Vector3(0f, 1f, -1f), "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
		tagSilver.renderer.enabled = true;
		
		yield return new WaitForSeconds(0.2f);

		tagBronze.renderer.enabled = false;

		iTween.ScaleTo(tagSilver, iTween.Hash("scale", Vector3.one * 2, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
		tagSilver.transform.FindChild("starparticles").particleEmitter.emit = true;
		iTween.PunchScale(tagSilver, Vector3.one * 4, 0.8f);
		
		yield return new WaitForSeconds(1f);
		
		iTween.MoveFrom(tagGold, iTween.Hash("position", new Vector3(1f, 1f, -1f), "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
		tagGold.renderer.enabled = true;
		
		yield return new WaitForSeconds(0.2f);
		
		tagSilver.renderer.enabled = false;
		
		iTween.ScaleTo(tagGold, iTween.Hash("scale", Vector3.one * 2, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));
		tagGold.transform.FindChild("starparticles").particleEmitter.emit = true;
		iTween.PunchScale(tagGold, Vector3.one * 5, 1f);
		
		yield return new WaitForSeconds(.5f);
		
		iTween.MoveTo(tags, iTween.Hash("y", 0, "isLocal", true, "time", 1f, "easetype", iTween.EaseType.easeInQuad));
		
		yield return new WaitForSeconds(1f);

		// SetSashBasedOnAwardStatus casts the status straight to SashTypes, so the sash is chosen
		// by the enum's numeric value.
		animal.GetComponent<Animal>().SetSashBasedOnAwardStatus(LevelDetailsObject.AwardStatuses.Gold);

		tags.SetActive(false);
		
		overallStarParticles.particleEmitter.emit = true;
		animal.animation.Play();
		
		yield return new WaitForSeconds(0.2f);
		
		iTween.ScaleTo(starBurst, iTween.Hash("scale", 0, "time", 0.3f));
		iTween.FadeTo(starBurst, 0f, 0.2f);
		iTween.FadeTo(bgYellow, 0f, 0.2f);
	
		// Position and scale run together over 0.7 seconds. The effects are hidden 0.3 seconds
		// later, after their 0.2-second fades have ended.
		iTween.MoveTo(animalContainer, iTween.Hash("position", placardPosition.position, "time", 0.7f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.ScaleTo(animalContainer, iTween.Hash("scale", placardPosition.localScale , "time", 0.7f, "easetype", iTween.EaseType.easeOutQuad));
		
		
		yield return new WaitForSeconds(.3f);
		
		starBurst.renderer.enabled = false;
		
		bgYellow.renderer.enabled = false;
		
		
	}
}
