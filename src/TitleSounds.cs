using UnityEngine;

public class TitleSounds : MonoBehaviour
{
    //Public vars
    public static TitleSounds Singleton;
    public AudioClip titleMusic;
    public AudioClip uiClick;
    public AudioClip uiOpen;
    public AudioClip uiClose;
    public AudioClip jackAwNuts;
    public AudioClip jackAlright;
    public AudioClip jackLumberVO;

    //Awake is called when the script instance is being loaded.
    void Awake()
    {
        // The first instance wins; Singleton is never cleared here.
        if (Singleton == null)
        {
            Singleton = this;
        }
    }
}
