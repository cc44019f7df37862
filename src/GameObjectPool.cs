using UnityEngine;

/// <summary>
/// A fixed-size stack of prefab instances, handed out from index 0 upward and returned in reverse.
/// </summary>
public class GameObjectPool : MonoBehaviour {
    private GameObject[] pool;
	private bool setActiveRecursively;
	private GameObject prefabBackup;
	private bool autoInitTempsOnPoolEmpty;

    /// <summary>
    /// nextIndex is the last handed-out slot, so nextIndex + 1 items are in use.
    /// </summary>
    private int nextIndex = -1; //Pool is empty at start, nextIndex will always point to the next empty element in pool
	public GameObject[] Pool {
		get {
			return pool;
		}
	}

	public bool SetActiveRecursively {
		get {
			return setActiveRecursively;
		} set {
			setActiveRecursively = value;
		}
	}
	//call this on the parent object that houses the generated pooled game objects, do one for each type of pool you want to fill
	public void Init(GameObject prefab, int capacity, bool setActiveRecursively, bool autoInitTempsOnPoolEmpty, Transform parent) {
		prefabBackup = prefab;
		this.autoInitTempsOnPoolEmpty = autoInitTempsOnPoolEmpty;

        this.pool = new GameObject[capacity];
		this.setActiveRecursively = setActiveRecursively;

        //we will instantiate all the necessary prefabs from parent here, so the pool is no longer empty
        for(int i = 0; i < capacity; i++) {
            this.pool[i] = (GameObject) GameObject.Instantiate(prefab);
            this.pool[i].transform.parent = parent;

			if (setActiveRecursively) {
				this.pool[i].SetActive(false);
			}
        }
    }

    //call to fetch a game object - in here we will move it to the requested position and then fetch it from storage
    public GameObject Fetch(Vector3 pos, Quaternion rot) {
		GameObject go = null;
		// When the pool is used up, a fresh instance is made only if autoInit is set, else null.
		// Those extras are not tracked, and releasing one still writes it into a slot.
		if(nextIndex < pool.Length - 1) {
			go = this.pool[++this.nextIndex];
			go.transform.position = pos;
			go.transform.rotation = rot;


			if (setActiveRecursively) {
				go.SetActive(true);
			}
		} else if (autoInitTempsOnPoolEmpty) {
			go = (GameObject) GameObject.Instantiate(prefabBackup, pos, rot);
		}
        return go;
    }

    //manually generates a new item, instantiates it but doesn't place it into the pool
    public GameObject ManualGenerateNew(Vector3 pos, Quaternion rot) {
       return (GameObject) GameObject.Instantiate(prefabBackup, pos, rot);
    }

    //release the provided game object, move it back into the pool
    public void Release(GameObject go) {
        // Writes the object into the top slot, so releases must match fetches in count. The object
        // released need not be the one just fetched.
        this.pool[this.nextIndex--] = go;

		if (setActiveRecursively) {
			go.SetActive(false);
		}
    }

    //release everything in the pool
    public void ReleaseAll() {
        // Only deactivates the objects; it does not move them back under the parent or reset them.
        while(nextIndex >= 0) {
            GameObject go = this.pool[nextIndex--];

			if (setActiveRecursively) {
				go.SetActive(false);
			}
        }

        this.nextIndex = -1;
    }
}
