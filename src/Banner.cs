using UnityEngine;

public class Banner : MonoBehaviour {

	public tk2dTextMesh bannerText;
	
	public int animationIndex;

	void Start()
	{
		DetermineAnimationName(0);
	}
	
	void DetermineAnimationName(int firstIndex)
	{
		string animName = string.Empty;
		int index = firstIndex;
		
		foreach(AnimationState state in animation) {
			// index starts at firstIndex, so firstIndex 1 selects the animation one place earlier
			// in the list than firstIndex 0 would.
			if (index == animationIndex) {
				animName = state.name;
				break;
			}

			index ++;
		}
		
		if(animName != string.Empty) {
			animation.Play(animName);
		}
	}
	
	public void SetBannerText(string newText)
	{
		SetBannerText(newText, false);
	}
	
	public void SetBannerText(string newText, bool fastBanner)
	{
		if (fastBanner) {
			DetermineAnimationName(1);
		}
		
		bannerText.text = newText.ToUpper();		
		bannerText.Commit();
		// Only a normal banner plays the default clip; a fast one keeps the clip chosen above.
		if (!fastBanner) {
			animation.Play();
		}
	}
	
	public void AnimationComplete()
	{
		// Meant to be called from an animation event at the end of the banner clip.
		Destroy(this.gameObject);
	}
}
