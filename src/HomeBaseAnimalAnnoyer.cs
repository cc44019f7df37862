using UnityEngine;

/// <summary>
/// Ignores taps until startUpDelay seconds of real time have passed, then tosses any clicked
/// animal, cycles its hats and counts the tap toward an achievement.
/// </summary>
public class HomeBaseAnimalAnnoyer : MonoBehaviour {

	// The amount of time to wait before allowing tossing to start
	// This prevents them from being tossed at start-up
	// since we check for mouse input
	private const float startUpDelay = 2.0f;
	
	public AnimalManager animalManager;
	private float startUpTime = 0f;
	
	
	// Use this for initialization
	void Start() {
		startUpTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Make sure they don't get knocked around at the beginning of the game
		if( Time.realtimeSinceStartup < startUpTime + startUpDelay ) 
			return;
		
		// Don't let any input through if the map is open
		if(Map.Instance != null && Map.Instance.IsOpen)
			return;
		
		// StoreManager and MailManager may not exist in this scene, so each is null-checked before
		// reading IsOpen.
		if(StoreManager.Instance != null && StoreManager.Instance.IsOpen)
			return;
		
		if(MailManager.Instance != null && MailManager.Instance.IsOpen)
			return;
		
		// Raycast from mouse position to check for animal collider hit
		if (Input.GetMouseButtonDown(0)) {
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			// Bit shift the index of the layer to get a bit mask
			int layerMask = 1 << LayerMask.NameToLayer("TossableItemCollider");
			
			RaycastHit info;
			// Only colliders on the TossableItemCollider layer can be hit, so scenery never blocks
			// or takes the tap.
			if(Physics.Raycast(mouseRay, out info, Mathf.Infinity, layerMask)) {
				Rigidbody body = info.collider.attachedRigidbody;
				// A hit collider with no attached rigidbody has nothing to push, so the tap is
				// dropped.
				if( body == null )
					return;
				
				Animal animal = body.GetComponent<Animal>();
				if( animal )
				{
					// to offset the time lost in a reaction change, punch the other animals
					if( animal.IsReactionChangeInProgress() )
					{
						iTween.ShakeScale(animal.gameObject, Vector3.one * .2f, .25f);
						
						foreach( Animal otherAnimal in animalManager.allAnimals ) 
						{
							// no need to punch the animal that's getting tossed
							if( animal == otherAnimal || otherAnimal.rigidbody == null )
								continue;
							
							otherAnimal.rigidbody.AddExplosionForce( 250f, animal.transform.position, .5f, .75f );
						}
					}
					
					Vector3 force = Vector3.zero;
					// applies the force based on the distance from the center of the mesh to the
					// point the collider was clicked
					force.x = Mathf.Clamp((animal.transform.position.x - info.point.x) * 12.5f, -1f, 1f);
					force.y = 1f;
					body.AddForce( force, ForceMode.Impulse );
					
					// Spins against the sideways push, so a rightward toss rolls clockwise.
					body.AddTorque( Vector3.forward * - 0.05f * Mathf.Sign(force.x), ForceMode.Impulse );
					
					animal.EnableReactionForTimePeriod(1f);
					AudioManager.Singleton.Play( animal.animalSound );
					
					animal.CycleHats();
					
					SaveData.IncrementAnimalClickCount();
					
					int count = SaveData.GetAnimalClickCount();
					// Progress is a percentage of 200 taps, e.g. 50 taps reports 25; past 200 it
					// goes over 100.
					ScoreManager.Singleton.ReportAchievement(Achievement.TapAnimals, count / 200f * 100.0f);
				}
			}
		}
	}
}
