/*
 * Hides a log when it is hit or exploded, each at most once, guarded by its two flags.
 */
using UnityEngine;

public class ExplodingLog : MonoBehaviour {

	public bool beenHit = false;
	public bool beenExploded = false;

	public void Hit () {
		if(!beenHit){
			this.renderer.enabled = false;
			// Only a child named PreExplosion starts emitting particles.
			foreach(Transform trans in this.transform){
				if(trans.name == "PreExplosion"){
					trans.GetComponent<ParticleEmitter>().emit = true;
				}
			}
			InteractionController.singleton.GeneralButtonUpOnNextFrame();
			beenHit = true;
		}
	}

	public void Explode () {
		if(!beenExploded){
			this.renderer.enabled = false;
			beenExploded = true;
		}
	}

	public void Split(){
		
	}
}
