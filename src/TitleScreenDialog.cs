/*
 * Holds the title screen's single dialog panel and swaps its content pages. Each Show method sets
 * the title text, activates one page and calls Open, which dims the scene through FadePlane and
 * slides the panel in from x -140 to 0. ShowSettingsWithoutTween and ShowResetData skip Open and
 * only change content inside an already open panel. Close deactivates every page, clears the fade
 * and slides the panel out to x 140, while CloseImmediate hides the whole object with no tween.
 */
using UnityEngine;

public class TitleScreenDialog : MonoBehaviour
{
    //Public vars
    public GameObject fadePlane;
    public tk2dTextMesh dialogTitle;
    public DialogCutscene cutsceneDialog;
    public DialogCredits creditsDialog;
    public DialogSettings settingsDialog;
    public DialogGift giftDialog;
    public DialogSocial socialDialog;

    //Private vars
    private bool isOpen;
    private static TitleScreenDialog instance = null;

    //Internal motion vars
    private float startPositionX = -140;
    /// <summary>
    /// Panels leave toward the side opposite the one they enter from, so a closed panel rests at
    /// +140 until the next Open snaps it to -140.
    /// </summary>
    private float endPositionX = 140;

    //Public properties
    public static TitleScreenDialog Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// True between Open and Close; TitleScreen's Escape handling reads it.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

    //Awake is called when the script instance is being loaded
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        fadePlane.SetActive(true);

        DisablePages();
    }

    public void ShowCredits()
    {
        dialogTitle.text = "CREDITS";
        dialogTitle.Commit();

        creditsDialog.Show();

        Open();
    }

    public void ShowGift()
    {
        dialogTitle.text = "GIFT GAME";
        dialogTitle.Commit();

        giftDialog.gameObject.SetActive(true);
        giftDialog.Show();

        Open();
    }

    public void ShowSettings()
    {
        ShowSettingsWithoutTween();

        Open();
    }

    public void ShowSettingsWithoutTween()
    {
        dialogTitle.text = "SETTINGS";
        dialogTitle.Commit();

        settingsDialog.gameObject.SetActive(true);
        settingsDialog.Show();
    }

    public void ShowCutscenes()
    {
        dialogTitle.text = "CUTSCENES";
        dialogTitle.Commit();

        cutsceneDialog.gameObject.SetActive(true);
        cutsceneDialog.Show();

        Open();
    }

    public void ShowSocial()
    {
        dialogTitle.text = "JOIN GRANNY'S GANG!";
        dialogTitle.Commit();

        socialDialog.gameObject.SetActive(true);
        socialDialog.Show();

        Open();
    }

    public void ShowResetData()
    {
        dialogTitle.text = "RESET DATA?";
        dialogTitle.Commit();

        settingsDialog.ShowConfirm();
    }

    private void Open()
    {
        FadePlane.Singleton.TargetAlpha = 0.7f;
        Vector3 pos = gameObject.transform.localPosition;
        pos.x = startPositionX;
        gameObject.transform.localPosition = pos;
        // The tween ignores time scale, so the slide runs even when the game's time scale is zero.
        iTween.MoveTo(gameObject, iTween.Hash("x", 0f, "time", 0.3f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad));

        isOpen = true;

        AudioManager.Singleton.Play(TitleSounds.Singleton.uiOpen);
    }

    public void Close()
    {
        FadePlane.Singleton.TargetAlpha = 0;
        cutsceneDialog.gameObject.SetActive(false);
        creditsDialog.Hide();
        creditsDialog.gameObject.SetActive(false);
        giftDialog.gameObject.SetActive(false);
        settingsDialog.gameObject.SetActive(false);
        socialDialog.gameObject.SetActive(false);
        iTween.MoveTo(gameObject, iTween.Hash("x", endPositionX, "time", 0.3f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad));

        isOpen = false;
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClose);
    }

    public void CloseImmediate()
    {
        gameObject.SetActive(false);
        // Sets Alpha rather than TargetAlpha, dropping the fade at once instead of easing toward
        // it.
        FadePlane.Singleton.Alpha = 0;
    }

    /// <summary>
    /// Deactivates each active direct child whose name contains "Page", so no page shows until a
    /// Show method enables one.
    /// </summary>
    private void DisablePages()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name.Contains("Page") && child.gameObject.activeInHierarchy)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
