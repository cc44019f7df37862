/*
 * Shows a single speech bubble that scales open on first Speak, punches on later ones and scales
 * shut on Close. It is placed at its target plus bubbleOffset.
 */
using UnityEngine;

public class BuckBubble : MonoBehaviour {
	public static BuckBubble Singleton = null;
	public Vector3 bubbleOffset;
	public tk2dTextMesh textMesh;
	public GameObject target;

	public int maxCharsPerLine = 24;
	public int maxLines = 3;

	bool visible;

	void Awake()
	{
		// Keeps the first instance; later ones never replace it.
		if (Singleton == null)
		{
			Singleton = this;
		}
	}

	void Start () {
		// Starts hidden at zero scale until Speak opens it.
		transform.localScale = Vector3.zero;
		if (target != null)
		{
			SetTarget(target);
		}
	}

	public void Speak(string text)
	{
		if (!visible)
		{
			AnimateOpen();
		}
		else
		{
			AnimatePunch();
		}
		ProcessText(text);
	}

	public void Close()
	{
		AnimateClose();
	}

	public void SetTarget(GameObject _target)
	{
		target = _target;
		// Placed once here; the bubble does not follow the target afterwards.
		transform.position = target.transform.position + bubbleOffset;
	}

	private void ProcessText(string text)
	{
		textMesh.text = text.Trim();
		// A tk2d text mesh needs Commit to rebuild after its text changes.
		textMesh.Commit();
	}

	private void AnimateOpen()
	{
		textMesh.renderer.enabled = true;
		gameObject.transform.localScale = Vector3.zero;
		// Opens to 1.25 scale on 3:2 iPhones, 1 elsewhere, over 0.25 s.
		iTween.ScaleTo(gameObject, Vector3.one * (Utilities.IsiPhone3By2 ? 1.25f:1f), 0.25f);
		visible = true;
	}

	private void AnimatePunch()
	{
		iTween.PunchScale(gameObject, Vector3.one * 0.25f, 0.75f);
	}

	private void AnimateClose()
	{
		iTween.ScaleTo(gameObject, Vector3.zero, 0.25f);
		visible = false;
	}
}
