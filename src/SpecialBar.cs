/*
 * Shows a banner for a special event: Start writes the type's text, scales the bar in, plays the
 * bar sound and a voice clip, then waits in real time before scaling out and destroying the
 * parent. ReusePanel lengthens the hold while the bar is still up, and KillEarly only removes it
 * once fade-out has begun. The Text setter writes to the mesh only after Start has run.
 */
using UnityEngine;
using System.Collections;

public class SpecialBar : MonoBehaviour
{
    public SpecialType specialType;
    public tk2dTextMesh tm;
    public AudioSource slideOutAudio;
    AudioClip voClip;

    private string text;
    private bool isStarted;
    private bool fadeOutInProgress;

    /// <summary>
    /// Hold time after the first 0.5 s; each ReusePanel adds 0.5 s, so two reuses give 1.8 s and
    /// the bar stays 2.3 s before scaling out.
    /// </summary>
    private float secondaryWaitTime = 0.8f;
    private int useCount = 1;

    public int UseCount
    {
        get
        {
            return useCount;
        }
    }

    public bool FadeOutInProgress
    {
        get
        {
            return fadeOutInProgress;
        }
    }

    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
            // Before Start the value is only stored; Start then pushes it to the text mesh.
            if (isStarted)
            {
                tm.text = text;
                tm.Commit();
                return;
            }
        }
    }

	public void ReusePanel()
    {
        // Once fade-out has begun the bar is not extended; callers can check FadeOutInProgress.
        if(fadeOutInProgress)
        {
            return;
        }
        useCount++;
        // Start's second wait loop rereads this field each frame, so a reuse during that wait
        // still lengthens it.
        secondaryWaitTime += 0.5f;

        if (specialType != SpecialType.animalFailure)
        {
            AudioManager.Singleton.Play(Sounds.Singleton.specialBarSound);
        }

        return;
    }

    // Use this for initialization
    void Awake()
    {
        text = GetTextFromSpecialType(specialType);

        // Only these three types get a voice clip; the others leave voClip unset.
        if (specialType == SpecialType.straightShot)
        {
            voClip = Sounds.Singleton.specialBarStraightShotVO[Random.Range(0, Sounds.Singleton.specialBarStraightShotVO.Length)];
        }
        else if (specialType == SpecialType.mapleShot)
        {
            voClip = Sounds.Singleton.specialBarMapleShotVO;
        }
        else if (specialType == SpecialType.timeFreeze)
        {
            voClip = Sounds.Singleton.specialBarYesVO[Random.Range(0, Sounds.Singleton.specialBarYesVO.Length)];
        }
    }


    /// <summary>
    /// Types not listed here return the empty string.
    /// </summary>
    public string GetTextFromSpecialType(SpecialType specialType)
    {
        string text = string.Empty;

        if (specialType == SpecialType.straightShot)
        {
            text = "STRAIGHT SHOT!";
        }
         else if (specialType == SpecialType.mapleShot)
        {
            text = "MAPLE SHOT!";
        }
        else if (specialType == SpecialType.timeFreeze)
        {
            text = "TIME FREEZE!";
        }
		else if(specialType == SpecialType.animalFailure)
		{
			text = "ANIMAL FAILURE!";
		}
        else if (specialType == SpecialType.explodingFinish)
        {
            text = "EXPLODING SUCCESS!";
        }
        else if (specialType == SpecialType.mapleFinish)
        {
            text = "MAPLE FINISH";
        }

        return text;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        isStarted = true;
        tm.text = text;
        tm.Commit();
		// Starts flattened to zero width and half height, then eases out past full size to 1.
		transform.localScale = new Vector3(0f, 0.5f, 1f);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack, "ignoretimescale", true));
        iTween.PunchScale(tm.gameObject, iTween.Hash("x", 2, "time", 0.8f, "easetype", iTween.EaseType.easeOutBack, "ignoretimescale", true));
        
        if (specialType != SpecialType.animalFailure)
        {
            AudioManager.Singleton.Play(Sounds.Singleton.specialBarSound);
        }

        AudioManager.Singleton.Play(voClip);

        // Real time and ignoretimescale tweens keep the banner running and timing correctly even
        // when Time.timeScale is 0.
        float startTime = Time.realtimeSinceStartup;
        float waitTime = 0.5f;
        while (Time.realtimeSinceStartup - startTime < waitTime)
        {
            yield return null;
        }

        startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < secondaryWaitTime)
        {
            yield return null;
        }

        // Set before the scale-out so that KillEarly and ReusePanel see the fade phase.
        fadeOutInProgress = true;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "time", 0.2f, "ignoretimescale", true));

        startTime = Time.realtimeSinceStartup;
        // The 1 s wait outlasts the 0.2 s scale-out so the bar is invisible before removal.
        while (Time.realtimeSinceStartup - startTime < 1.0f)
        {
            yield return null;
        }

        StopAllCoroutines();
        // The parent is destroyed, so the bar and its container go together.
        Destroy(transform.parent.gameObject);
    }

    public void KillEarly()
    {
        if(fadeOutInProgress)
        {
            // Tweens on this object are stopped before the parent is destroyed.
            iTween.Stop(gameObject, false);
            StopAllCoroutines();
            Destroy(transform.parent.gameObject);
        }
    }

    /// <summary>
    /// After time seconds, lowers the _TintColor alpha by 0.1 each frame until it drops below 0.05;
    /// from 1 that takes ten frames.
    /// </summary>
    IEnumerator FadeOut(Renderer r, float time)
    {
        float startTime = Time.realtimeSinceStartup;

        float startAlpha = 1f;

        Color newColor = r.material.GetColor("_TintColor");        
        newColor.a = startAlpha;
        r.material.SetColor("_TintColor", newColor);

        while (true)
        {
            if (Time.realtimeSinceStartup - startTime> time)
            {
                newColor = r.material.GetColor("_TintColor");               
                newColor.a -= 0.1f;           
                r.material.SetColor("_TintColor", newColor);

                if( r.material.GetColor("_TintColor").a < 0.05f)
                {
                    yield break;
                }
            }
            yield return null;
        }
    }
}
