/*
 * Holds the store's sound clips and exposes the first instance to wake as Singleton, which
 * StoreManager plays clips through.
 */
using UnityEngine;

public class StoreSounds : MonoBehaviour {

    public static StoreSounds Singleton;

    public AudioClip uiClick;
    public AudioClip buyClick;
	public AudioClip yesClick;
	public AudioClip noClick;
    public AudioClip logDialogOpen;
    public AudioClip storeOpen;
    public AudioClip storeClose;

    void Awake()
    {
        if (Singleton == null)
            Singleton = this;
    }
}
