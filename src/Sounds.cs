/*
 * Holds the game's sound clips as inspector fields and exposes one instance through the static
 * Singleton so other scripts can reach them. RecordingPhaseEnded shuts down three audio sources
 * that InteractionController keeps: the fire loop, the slow-time ending-soon sound, and slice
 * playback.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
    public static Sounds Singleton;
    
    public AudioClip animalFallSound;

    public AudioClip badSplit;

    public AudioClip barrelExplosion;

    public AudioClip bundle; 
   
    public AudioClip endOfPlaybackExplosion;

    public AudioClip fanfareMusicStart;
    public AudioClip fanfareSashMoment;
    public AudioClip fanfareMusicLoop;
    public AudioClip fanfareBronze;
    public AudioClip fanfareSilver;
    public AudioClip fanfareGold;
    public AudioClip fanfarePlaidinum;
    
    public AudioClip fireCutStart;
    public AudioClip fireLoopBurn;
    public AudioClip firePutOutIceEnding;

    public AudioClip generalWrongBuzzer;

    public AudioClip[] gruntsShort;
    public AudioClip[] gruntsMed;
    public AudioClip[] gruntsLong;

    public AudioClip[] logMarkedSounds;
    public AudioClip logMarkedIntermediate;

    public AudioClip mapCloseSwoosh;

    public AudioClip slicePlaybackAudio;

    public AudioClip slowTimeEntry;
    public AudioClip slowLoopSound;
    public AudioClip slowTimeEnding;
    public AudioClip slowTimeEndingSoon;

    public AudioClip specialBarSound;
    public AudioClip specialBarMapleShotVO;
    public AudioClip[] specialBarStraightShotVO;
    public AudioClip[] specialBarYesVO;
    public AudioClip[] specialBarNoVO;

    public AudioClip splat; //First splat
    public AudioClip splatB; // Any other splat
    
    public AudioClip syrupUsed;

    public AudioClip tossSound;

    public AudioClip uiClick;

    void Awake()
    {
        // Only the first instance to wake registers; later instances are not reachable through
        // Singleton. Nothing in this class clears the field.
        if(Singleton == null)
        {
            Singleton = this;
        }
    }

    public void RecordingPhaseEnded()
    {
        // Each source is stopped, its clip is detached, and the controller's reference is set to
        // null, so a later null check sees no active source. This needs
        // InteractionController.singleton to be set.
        if(InteractionController.singleton.fireLoopSrc != null)
        {
            InteractionController.singleton.fireLoopSrc.Stop();
            InteractionController.singleton.fireLoopSrc.clip = null;
            InteractionController.singleton.fireLoopSrc = null;
        }

        if(InteractionController.singleton.slowTimeEndingSoonSrc != null)
        {
            InteractionController.singleton.slowTimeEndingSoonSrc.Stop();
            InteractionController.singleton.slowTimeEndingSoonSrc.clip = null;
            InteractionController.singleton.slowTimeEndingSoonSrc = null;
        }

        if (InteractionController.singleton.slicePlaybackAudioSrc != null)
        {
            InteractionController.singleton.slicePlaybackAudioSrc.Stop();
            InteractionController.singleton.slicePlaybackAudioSrc.clip = null;
            InteractionController.singleton.slicePlaybackAudioSrc = null;
        }
    }
}
