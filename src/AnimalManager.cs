using UnityEngine;

/// <summary>
/// The home base animals: every Animal under this object.
/// </summary>
public class AnimalManager : MonoBehaviour {
	[HideInInspector]
	public Animal[] allAnimals;

	void Awake() {
		allAnimals = GetComponentsInChildren<Animal>();
	}

	/// <summary>
	/// Off freezes the animals (kinematic) while a panel covers the cabin; on lets them move again.
	/// </summary>
	public void ToggleAnimalPhysics(bool on) {
		foreach (Animal animal in allAnimals) {
			if (animal != null && animal.rigidbody != null) {
				animal.rigidbody.isKinematic = !on;
			}
		}
	}

	public void SetAnimalHats(Hat hat) {
		foreach (Animal animal in allAnimals) {
			if (animal != null) {
				animal.SetHat(hat);
			}
		}
	}
}
