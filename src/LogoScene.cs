/*
 * Shows the owl logo with three rising pop sounds and a particle burst. After 3.5 s it can swap to
 * the DORBETOR logo and its sound, then it loads TitleScreen.
 */
using UnityEngine;
using System.Collections;

public class LogoScene : MonoBehaviour {
	
	public Renderer logoPlaneDORBETOR;
	public Renderer logoPlaneOwl;
	public Material dorbetorMat;
	public Renderer text;
	
	public AudioSource audioSrc;
	public AudioClip dorbetorSound;
	public AudioClip popSound;
	
	public ParticleEmitter emitter;
	
	/// <summary>
	/// The DORBETOR logo starts hidden and replaces the owl logo and text only when
	/// Utilities.useDORBETOR is set.
	/// </summary>
	IEnumerator Start () {
		logoPlaneDORBETOR.enabled = false;
		TimeManager.SetMenuTime();
		// LatePop runs alongside this coroutine, so its pops fall within the first 1.15 s of the
		// logo.
		StartCoroutine( LatePop() );
		yield return new WaitForSeconds( 1.5f);
		emitter.emit = false;
		// Together with the wait above, this makes the branch run 3.5 s after start, well after
		// the last pop.
		yield return new WaitForSeconds( 2f );
		if(Utilities.useDORBETOR)
		{
			logoPlaneOwl.enabled = false;
			text.enabled = false;
			logoPlaneDORBETOR.enabled = true;
		
			// Stopping first and resetting the pitch keeps the DORBETOR clip from playing at the
			// 1.5 pitch left by the last pop.
			audioSrc.Stop();
			audioSrc.pitch = 1;
			audioSrc.clip = dorbetorSound;
			audioSrc.Play();
			
			// The DORBETOR logo stays 2 s on iOS and 3 s elsewhere before the title screen loads.
			if(Utilities.IsiOS)
			{
				yield return new WaitForSeconds( 2f );
			}
			else
			{
				yield return new WaitForSeconds( 3f );
			}
		}
		Application.LoadLevel ("TitleScreen");
	}
	
	/// <summary>
	/// Plays the pop clip three times, at 0.2 s, 1.0 s and 1.15 s, with pitch rising 1, 1.2, 1.5.
	/// </summary>
	IEnumerator LatePop(){
		audioSrc.clip = popSound;

		yield return new WaitForSeconds( 0.2f );
		audioSrc.pitch = 1;
		audioSrc.Play();
		yield return new WaitForSeconds( 0.8f );
		audioSrc.pitch = 1.2f;
		audioSrc.Play();
		yield return new WaitForSeconds( 0.15f );
		audioSrc.pitch = 1.5f;
		audioSrc.Play();
	}
}
