/*
 * Shows a scrolling credits roll. Show makes a mover object once and resets it, builds one text
 * item per header or section line from the Credits XML, stacked downward from lastPosition, then
 * starts PlayCredits. That coroutine lifts the mover each frame, fades each item by its height
 * against the two fade markers, and destroys items that pass the upper one. Once none remain it
 * shows a final thanks line, reports the credits achievement and sets creditsDone, after which a
 * tap in Update closes the dialog. Hide stops the roll and destroys any items left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogCredits : MonoBehaviour {
	public TitleScreen titleScreen;
	public GameObject prefabHeader;
	public GameObject prefabSection;
	public GameObject pageTitle;
	public Transform fadeInPos;
	public Transform fadeOutPos;

	private float scrollSpeed = 7f;
	private bool speedUp;
	private bool creditsDone;

	private List<tk2dTextMesh> creditItems = new List<tk2dTextMesh>();

	public bool isRollingCredits = false;

	private GameObject creditsParent;

	/// <summary>
	/// Local y of the next free slot in the mover; each added item moves it further down, so items
	/// are laid out top to bottom in read order.
	/// </summary>
	private float lastPosition;

	void Update() {
		// Holding the mouse button or any touch triples the scroll speed; a fresh press only
		// matters once the credits are done.
		speedUp = Input.GetMouseButton(0) || Input.touchCount > 0;
		bool isTapped = Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began;
		if(creditsDone && isTapped) {
			titleScreen.ButtonHit("CloseDialog");
		}
	}

	public void Show() {
		creditsDone = false;
		gameObject.SetActive(true);
		lastPosition = -25f;

		if(creditsParent == null) {
			creditsParent = new GameObject("_CreditMover");
			creditsParent.transform.parent = transform;
		}
		
		isRollingCredits = true;
		creditsParent.transform.localPosition = new Vector3(0f, 0f, -0.1f);
		
		LoadCredits();
		
		// Started by name so Hide can stop it with StopCoroutine by the same name.
		StartCoroutine("PlayCredits");
	}
	
	public void Hide() {
		gameObject.SetActive(false);
		StopCoroutine("PlayCredits");
		isRollingCredits = false;
		
		foreach(tk2dTextMesh creditItem in creditItems) {
			Destroy(creditItem.gameObject);
		}
		
		creditItems.Clear();
	}

	private void LoadCredits() {
		TinyXmlReader info = new TinyXmlReader(ResourceLoader.LoadXMLFromResources("Credits", string.Empty));
		
		while(info.Read()) {
			if((info.tagName == "header") && info.isOpeningTag) {
				string headerContents = info.GetContents().Trim();
				AddHeader(headerContents);
			} else if((info.tagName == "section") && info.isOpeningTag) {
				string sectionContents = info.GetContents().Trim();
				string[] sections = sectionContents.Split('\n');
				
				foreach(var section in sections) {
					// Lines containing DORBETOR are kept only when Utilities.useDORBETOR is set.
					if(Utilities.useDORBETOR) {
						AddSection(section.Trim());
					}
					else {
						if(section.Contains("DORBETOR")) {
							
						} else {
							AddSection(section.Trim());
						}
					}
				}
			} else if(info.tagName == "space") {
				AddSpace();
			}
		}
	}

	private void AddHeader(string text) {
		// A header uses 11 units: the first one, starting from -25, sits at -30.5 and leaves the
		// next slot at -36.
		lastPosition -= 5.5f;

		Vector3 pos = Vector3.zero;
		pos.y = lastPosition;

		GameObject header = Instantiate(prefabHeader) as GameObject;
		header.transform.parent = creditsParent.transform;
		header.transform.localPosition = pos;

		tk2dTextMesh meshText = header.GetComponent<tk2dTextMesh>();
		meshText.text = text;
		meshText.MakePixelPerfect();
		meshText.scale *= 1.25f;
		meshText.Commit();
		creditItems.Add(meshText);

		lastPosition -= 5.5f;
	}

	private void AddSection(string text) {
		lastPosition -= 4;

		Vector3 pos = Vector3.zero;
		pos.y = lastPosition;

		GameObject section = Instantiate(prefabSection) as GameObject;
		section.transform.parent = creditsParent.transform;
		section.transform.localPosition = pos;

		tk2dTextMesh meshText = section.GetComponent<tk2dTextMesh>();
		text.Trim();
		meshText.text = text;
		meshText.MakePixelPerfect();
		meshText.Commit();
		creditItems.Add(meshText);

		lastPosition -= 4;
	}

	private void AddSpace() {
		lastPosition -= 9;
	}

	private IEnumerator PlayCredits() {
		while(true) {
			Vector3 pos = creditsParent.transform.localPosition;
			pos.y = pos.y + Time.deltaTime * scrollSpeed * (speedUp ? 3f : 1f);
			creditsParent.transform.localPosition = pos;

			// Iterates a copy because items are removed from the list inside the loop.
			foreach(tk2dTextMesh creditItem in creditItems.ToArray()) {
				float distFadeIn = Mathf.Min(fadeInPos.position.y - creditItem.transform.position.y, 5f);
				float distFadeOut = Mathf.Min(fadeOutPos.position.y - creditItem.transform.position.y, 5f);
				
				float alpha = 0f;
				
				// The fade band is 5 units because both distances are capped at 5. Below fadeInPos
				// the alpha rises as the item nears it: 2 units below gives 1 - 2/5 = 0.6. Past
				// that marker the alpha drops toward fadeOutPos: 1 unit below it gives 0.2.
				if(distFadeIn > 0f) {
					alpha = Mathf.Min(1f, 1f - distFadeIn / 5f);
				} else if(distFadeOut > 0f) {
					alpha = distFadeOut / 5f;
				}
				
				creditItem.color = new Color(creditItem.color.r, creditItem.color.g, creditItem.color.b, alpha);
				if(creditItem.useGradient) {
					creditItem.color2 = new Color(creditItem.color2.r, creditItem.color2.g, creditItem.color2.b, alpha);
				}
				creditItem.Commit();

				if(distFadeOut < 0f) {
					creditItems.Remove(creditItem);
					Destroy(creditItem.gameObject);
				}
			}

			if(creditItems.Count == 0) {
				break;
			}

			yield return new WaitForEndOfFrame();
		}
		
		// The mover goes back to its start so the thanks text, placed at the mover's origin,
		// appears at the dialog's own origin.
		creditsParent.transform.localPosition = new Vector3(0f, 0f, -0.1f);
		
		GameObject finalText = Instantiate(prefabHeader) as GameObject;
		finalText.transform.parent = creditsParent.transform;
		finalText.transform.localPosition = Vector3.zero;
		tk2dTextMesh finalMesh = finalText.GetComponent<tk2dTextMesh>();
		finalMesh.text = "THANKS FOR PLAYING!";
		finalMesh.MakePixelPerfect();
		finalMesh.scale *= 1.25f;
		finalMesh.Commit();
		creditItems.Add(finalMesh);
		
		iTween.PunchScale(finalText.gameObject, Vector3.one * 1.25f, 0.5f);
		
		ScoreManager.Singleton.ReportAchievement(Achievement.Credits);
		
		creditsDone = true;
		
		yield break;
	}
}
