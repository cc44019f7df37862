/*
 * Loads the letters whose unlock conditions are met, shows them one at a time in a sliding panel,
 * and flashes the in-scene mail icon while unread letters remain. Awake builds the letter list and
 * the new-mail state; Open and Close, reached from button messages and swipe events, start
 * coroutines that dim the background, slide the panel and page between letters. The shared
 * isAnimating flag makes every entry point ignore input until the running slide coroutine ends.
 * The persisted index of the furthest letter read decides both the starting letter and whether
 * mail counts as new.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class MailManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while empty, so any later MailManager leaves the first one in place.
    /// </summary>
    private static MailManager instance = null;
    public static MailManager Instance
    {
        get
        {
            return instance;
        }
    }
    
    public GameObject mailMain;

    // Animated Mail Icon In  Scene
    public GameObject mailIcon;
    public GameObject mailIconGlow;
    public GameObject mailIconAnimated;
    
    // Content
    public tk2dTextMesh textHeader;
    public tk2dTextMesh textBody;
    public tk2dTextMesh textSigned;

    // Paging
    public GameObject arrowLeft;
    public GameObject arrowRight;
    public tk2dTextMesh pageInfo;

    // Images
    public tk2dSprite letterIcon;
    
    /// <summary>
    /// Only the letters that passed their unlock checks at load time; every index used for paging,
    /// saving and achievements refers to this filtered list.
    /// </summary>
    private List<MailItem> letters;
    private int currentLetterIndex;
    /// <summary>
    /// Counts up only while the panel is closed and no glow is playing, in Update.
    /// </summary>
    private float currentWaitTime;
    private float maxWaitTimeBeforeAlert = 4f;

    private bool subscribedToSwipes;
    private bool isAnimating = false;
    private bool isGlowing = false;

    private bool isOpen = false;
    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

    private bool hasNewMail = false;
    public bool HasNewMail
    {
        get
        {
            return hasNewMail;
        }
    }

    /// <summary>
    /// New mail means some letter lies past the saved index. Example: with 3 letters and a saved
    /// index of 1, 1 &lt; 2 gives true; a saved index of 2 gives false.
    /// </summary>
    private bool CheckIfNewMail()
    {
        return SaveData.GetLastLetterRead() < letters.Count - 1;
    }
    #region MonoBehaviours
    
    void Awake()
    {
        // create instance for singleton
        if ( instance == null )
            instance = this;
        
        // The letter list must exist before the new-mail check and the icon visibility below use
        // letters.Count.
        LoadMailDataFromXML();

        hasNewMail = CheckIfNewMail();

        // A single letter that is still unread keeps the icon hidden; AnimateReceiveMailInternal
        // is the code shown that turns it on later. With no letters the icon stays hidden as well.
        mailIcon.renderer.enabled = letters.Count > 1 || ( letters.Count == 1 && !hasNewMail );
        mailIconGlow.renderer.enabled = false;
        mailIconAnimated.renderer.enabled = false;
    }

    void Start()
    {
        if (!subscribedToSwipes)
        {
            SwipeDetection.Instance.SwipeDown += SwipeDown;
            SwipeDetection.Instance.SwipeLeft += SwipeLeft;
            SwipeDetection.Instance.SwipeRight += SwipeRight;
            subscribedToSwipes = true;
        }
    }

    /// <summary>
    /// Once more than 4 seconds pass with new mail, a glow starts and the timer drops back to 2
    /// seconds. Because the timer stands still while glowing, the next glow starts about 2 seconds
    /// after the previous one ends, giving a repeating flash until the mail is read.
    /// </summary>
    void Update()
    {
        if (!isGlowing && !IsOpen)
        {
            if (HasNewMail && currentWaitTime > maxWaitTimeBeforeAlert)
            {
                AnimateGlow();

                // Constantly flash
                currentWaitTime = maxWaitTimeBeforeAlert - 2f;
            }
            else
            {
                currentWaitTime += Time.deltaTime;
            }
        }
    }
    #endregion
    
    #region Initilazition
    /// <summary>
    /// Scans the Letters resource tag by tag, filling the current MailItem from the letter tag's
    /// attributes and the to, body and signed contents. A letter is checked when its closing tag is
    /// reached, so all of its fields are set by then.
    /// </summary>
    void LoadMailDataFromXML()
    {
        // Later calls keep the list built the first time.
        if ( letters != null )
            return;

        letters = new List<MailItem>();
        TinyXmlReader reader = new TinyXmlReader(ResourceLoader.LoadXMLFromResources("Letters", string.Empty));
        
        MailItem current = null;
        while (reader.Read())
        {
            if ( reader.tagName == "letter" )
            {
                if ( reader.isOpeningTag )
                {
                    current = new MailItem();
                }
                else
                {
                    // Add letter if it meets the time req
                    bool meetsConditions = true;
                    // Each condition is tested only when set: minLevel unless IsNull reports it
                    // empty, minStoryboard and minStars only when above zero. All set conditions
                    // must pass for the letter to be kept.
                    if ( !current.minLevel.IsNull() )
                    {
                        meetsConditions &= ( GlobalStorage.Instance.HighestLevelCompleted >= current.minLevel );
                    }

                    if ( current.minStoryboard > 0 )
                    {
                        meetsConditions &= GlobalStorage.Instance.WasStoryboardWatched( current.minStoryboard );
                    }

                    if (current.minStars > 0)
                    {
                        meetsConditions &= (current.minStars <= WorldsDetailsManager.GetTotalStarCount());
                    }

                    if ( meetsConditions )
                    {
                        letters.Add( current );
                    }
                }

                // Attributes are applied to the current item; on the opening letter tag this fills
                // the fresh MailItem created above.
                for ( int i = 0; i < reader.attributes.Length; ++i )
                {
                    string attribute = reader.attributes[i];
                    string attributeValue = reader.attributeValues[i];

                    if ( attribute == "min_level" )
                    {
                        // Parsed by WorldLevel from the raw attribute text; int.Parse below throws
                        // on a non-numeric value.
                        current.minLevel = new WorldLevel( attributeValue );
                    }
                    else if ( attribute == "min_storyboard" )
                    {
                        current.minStoryboard = int.Parse( attributeValue );
                    }
                    else if ( attribute == "min_stars" )
                    {
                        current.minStars = int.Parse( attributeValue );
                    }
                    else if ( attribute == "icon" )
                    {
                        current.icon = attributeValue;
                    }
                }
            }
            else if ( reader.tagName == "to" && reader.isOpeningTag )
            {
                // Letter text is trimmed and upper-cased once here, so SetupPage shows it as
                // stored.
                current.msgTo = reader.GetContents().Trim().ToUpper();
            }
            else if ( reader.tagName == "body" && reader.isOpeningTag )
            {
                current.msgBody = reader.GetContents().Trim().ToUpper();
            }
            else if ( reader.tagName == "signed" && reader.isOpeningTag )
            {
                current.msgSignature = reader.GetContents().Trim().ToUpper();
            }
        }
    }
    #endregion
    
    #region Button Callbacks
    /// <summary>
    /// NextLetter and PreviousLetter do no range check here; SetupPage hides the arrow that would
    /// step past either end.
    /// </summary>
    public void ButtonHit(string message)
    {
        if ( message == "OpenMail" )
            Open();
        else if ( message == "CloseMail" )
            Close();
        else if ( message == "NextLetter" )
        {
            AudioManager.Singleton.Play(HomeBaseSounds.Singleton.uiClick);
            Open(currentLetterIndex + 1);
        }
        else if ( message == "PreviousLetter" )
        {
            AudioManager.Singleton.Play(HomeBaseSounds.Singleton.uiClick);
            Open(currentLetterIndex - 1);
        }
    }
    #endregion

    public void Open()
    {
        if (letters.Count <= 0)
        {
            return;
        }

        // Starts at the first unread letter, clamped to the last one. Example: with 5 letters, a
        // saved index of 2 opens letter 3, and a saved index of 4 opens letter 4.
        int startLetterIndex = Mathf.Min( SaveData.GetLastLetterRead() + 1, letters.Count - 1 );
        Open( startLetterIndex );
    }

    public void Open(int letterIndex)
    {
        // if we're animating, lets just do nothing
        if ( isAnimating )
            return;

        // Menu index 6 is the mail panel's button group; CloseInternal sets it back to 1.
        tk2dButton.currentMenuIndex = 6;
        AudioManager.Singleton.Play(HomeBaseSounds.Singleton.mapOpen);

        currentLetterIndex = letterIndex;
        // Saved before the page is shown. SetLastLetterRead keeps the highest index, so paging back
        // does not make read letters new again.
        SaveData.SetLastLetterRead( currentLetterIndex );

        // When the panel is already showing, the page is swapped by sliding out and back in
        // instead of opening again.
        if (!isOpen)
            StartCoroutine( OpenInternal() );
        else
            StartCoroutine( CloseAndOpen(letterIndex) );
    }

    /// <summary>
    /// Fills the panel for one letter: arrows and page counter, icon, header, signature and the
    /// word-wrapped body, then reports the read to achievements and research tracking.
    /// </summary>
    void SetupPage(int letterIndex)
    {
        // setup the arrow buttons
        if ( letters.Count <= 1 )
        {
            // With zero or one letter there is nothing to page to, so arrows and the counter are
            // hidden.
            arrowLeft.SetActive( false );
            arrowRight.SetActive( false );
            pageInfo.gameObject.SetActive( false );
        }
        else if ( letterIndex == 0 )
        {
            arrowLeft.SetActive( false );
            arrowRight.SetActive( true );
        }
        else if ( letterIndex == letters.Count - 1 )
        {
            arrowLeft.SetActive( true );
            arrowRight.SetActive( false );
        }
        else
        {
            arrowLeft.SetActive( true );
            arrowRight.SetActive( true );
            pageInfo.gameObject.SetActive( true );
        }

        pageInfo.text = string.Format("LETTER {0} OF {1}",letterIndex + 1, letters.Count);
        pageInfo.Commit();

        // setup the icon
        string iconName = letters[letterIndex].icon;
        // The icon name "None" hides the icon; any other name is looked up as a sprite in the
        // letter icon's collection.
        if ( iconName == "None" )
        {
            letterIcon.gameObject.SetActive( false );
        }
        else
        {
            letterIcon.gameObject.SetActive( true );
            letterIcon.spriteId = letterIcon.GetSpriteIdByName( iconName );
        }

        textHeader.text = letters[letterIndex].msgTo;
        textSigned.text = "- " + letters[letterIndex].msgSignature;
        
        // Wrap The Display Messages
        int maxCharCount = 40;
        string wrappedText = string.Empty;
        // Windows line endings are normalized so each written line becomes one entry of the array.
        string[] allSentances = letters[letterIndex].msgBody.Trim().Replace("\r\n","\n").Split('\n');
        for(int i = 0; i < allSentances.Length;++i)
        {
            string current = allSentances[i].Trim();
            if(current.Length <= maxCharCount)
            {
                wrappedText += current +"\n";
                continue;
            }
            while(current.Length > 0)
            {
                int charCount = Mathf.Min(maxCharCount, current.Length);
                // Searches backward from index charCount for the last space. Example: a
                // 50-character line with its last space before index 40 at 35 gives a 35-character
                // line, and the trimmed 14-character rest is then short enough that charCount < 40
                // takes all of it.
                int breakIndex = current.LastIndexOf(" ", charCount);
                // A short remainder is taken whole, and a run with no space is cut hard at 40
                // characters.
                if(charCount < maxCharCount || breakIndex < 0)
                    breakIndex = charCount;
                wrappedText += current.Substring( 0 ,breakIndex ) + "\n";
                current = current.Substring( breakIndex ).Trim();
            }
        }
        
        textBody.text = wrappedText;
        
        textHeader.Commit();
        textBody.Commit();
        textSigned.Commit();

        // Index 8 is the ninth letter and index 10 the eleventh; both checks run on every page
        // shown, including paging back.
        if (letterIndex >= 8) // Hardcode these
        {
            ScoreManager.Singleton.ReportAchievement(Achievement.LettersJill);
        }
        if (letterIndex >= 10)
        {
            ScoreManager.Singleton.ReportAchievement(Achievement.LettersRanger);
        }

        ResearchManager.Instance.MailItemRead(letterIndex);
    }

    /// <summary>
    /// Opens the panel: freezes animal physics, dims the background, hides the cabin map, fills the
    /// page, then slides the panel down to y -0.2. Waits use real time and the tween ignores time
    /// scale, so the sequence runs even when game time is scaled.
    /// </summary>
    IEnumerator OpenInternal()
    {
        HomebaseMain.Instance.animalManager.ToggleAnimalPhysics( false );

        // set to true, so clicks in background can't do anything
        isAnimating = true;
        AudioManager.Singleton.Play( HomeBaseSounds.Singleton.mailOpen );

        // make sure menu works on ipad
        HomebaseMain.Instance.ShowBackButton( 6 );
        tk2dButton.currentMenuIndex = 6;
        
        // dim the background
        FadePlane.Singleton.TargetAlpha = 0.75f;

        // Hide the Map In Cabin
        Map.Instance.HideMapInCabin();

        // wait to let the background darken
        yield return StartCoroutine( Utilities.WaitForRealtime( 0.2f ) );

        // setup the pages before showing the letters
        SetupPage( currentLetterIndex );

        // slide it in
        iTween.MoveTo( mailMain, iTween.Hash( "y", -0.2f, "time", 0.25f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuart ) );

        // it's open shortly after animation
        yield return StartCoroutine( Utilities.WaitForRealtime( 0.35f ) );

        ResearchManager.Instance.MailOpen();

        isAnimating = false;
        isOpen = true;
    }

    public void Close()
    {
        // if we're animating, lets just do nothing
        if ( isAnimating )
            return;

        // Nothing slides when the panel is already closed, but the new-mail state below is always
        // refreshed, so reading the last letter stops the icon glow.
        if ( isOpen )
            StartCoroutine( CloseInternal() );

        hasNewMail = CheckIfNewMail();
    }

    /// <summary>
    /// Reverses OpenInternal: restores animal physics, hides the back button, clears the dim and
    /// slides the panel to y -2.5. isAnimating stays set for about 0.85 seconds of real time,
    /// through the slide and the cabin map reappearing.
    /// </summary>
    IEnumerator CloseInternal()
    {
        HomebaseMain.Instance.animalManager.ToggleAnimalPhysics( true );
        // stops rapid clicking ability
        isAnimating = true;

        AudioManager.Singleton.Play( HomeBaseSounds.Singleton.mailClose );

        // make sure menu works on ipad
        HomebaseMain.Instance.HideBackButton();
        
        FadePlane.Singleton.TargetAlpha = 0f;

        // slide it out
        iTween.MoveTo( mailMain, iTween.Hash( "y", -2.5f, "time", 0.25f, "ignoretimescale", true, "easetype", iTween.EaseType.easeInQuart ) );

        // Waiting one frame before changing the menu index lets this frame's button input finish
        // under the mail panel's index.
        yield return null;
        // Hack change current menu index before content is shown
        tk2dButton.currentMenuIndex = 1;

        yield return StartCoroutine( Utilities.WaitForRealtime( 0.35f ) );

        // Show The Map In Cabin
        Map.Instance.ShowMapInCabin();

        yield return StartCoroutine( Utilities.WaitForRealtime( 0.5f ) );

        ResearchManager.Instance.MailClose();
        
        isAnimating = false;
        isOpen = false;
    }

    /// <summary>
    /// Swaps pages while open: slides out, refills from currentLetterIndex, which Open has already
    /// updated, and slides back in. isAnimating blocks input for the whole 0.7 seconds of real
    /// time.
    /// </summary>
    IEnumerator CloseAndOpen(int letterIndex)
    {
        isAnimating = true;
        
        if ( isOpen )
        {
            iTween.MoveTo( mailMain, iTween.Hash( "y", -2.5f, "time", 0.25f, "ignoretimescale", true, "easetype", iTween.EaseType.easeInQuart ) );

            yield return StartCoroutine( Utilities.WaitForRealtime( 0.35f ) );

            // setup the pages before showing the letters
            SetupPage( currentLetterIndex );

            // slide it in
            iTween.MoveTo( mailMain, iTween.Hash( "y", -0.2f, "time", 0.25f, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuart ) );

            yield return StartCoroutine( Utilities.WaitForRealtime( 0.35f ) );
        }

        isAnimating = false;
    }

    /// <summary>
    /// isGlowing prevents a second glow from starting while one is running.
    /// </summary>
    public void AnimateGlow()
    {
        if ( isGlowing == false )
        {
            StartCoroutine( AnimateGlowInternal( 2, 0f ) );
        }
    }

    /// <summary>
    /// Fades the glow sprite in, then each loop pulses the scale to 105% twice while the alpha
    /// moves to 0.5 and then 0.85, taking 2 seconds per loop. With 2 loops that is 4 seconds before
    /// the glow fades to endAlpha and is hidden. The loop waits use scaled time and the final wait
    /// uses real time.
    /// </summary>
    IEnumerator AnimateGlowInternal(int loops, float endAlpha)
    {
        isGlowing = true;
        mailIconGlow.renderer.enabled = true;
        Vector3 originalScale = mailIconGlow.transform.localScale;

        iTween.ColorTo( mailIconGlow, iTween.Hash("a", 1.0f, "time", 0.25f ) );

        for ( int i = 0; i < loops; ++i )
        {
            iTween.ScaleTo( mailIconGlow, iTween.Hash( "scale", originalScale * 1.05f, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine ) );
            iTween.ColorTo( mailIconGlow, iTween.Hash("a", 0.5f,"time", 1f));
            yield return new WaitForSeconds( 0.5f );

            iTween.ScaleTo( mailIconGlow, iTween.Hash( "scale", originalScale, "time", 0.5f, "easetype", iTween.EaseType.easeInSine ) );
            yield return new WaitForSeconds( 0.5f );

            iTween.ScaleTo( mailIconGlow, iTween.Hash( "scale", originalScale * 1.05f, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine ) );
            iTween.ColorTo( mailIconGlow, iTween.Hash("a", 0.85f,"time", 1f));
            yield return new WaitForSeconds( 0.5f );

            iTween.ScaleTo( mailIconGlow, iTween.Hash( "scale", originalScale, "time", 0.5f, "easetype", iTween.EaseType.easeInSine ) );
            yield return new WaitForSeconds( 0.5f );
        }

        iTween.ScaleTo( mailIconGlow, iTween.Hash( "scale", originalScale, "time", 0.25f ) );
        iTween.ColorTo( mailIconGlow, iTween.Hash("a", endAlpha ,"time", 0.5f));

        yield return StartCoroutine( Utilities.WaitForRealtime( 0.5f ) );
        mailIconGlow.renderer.enabled = false;
        isGlowing = false;
    }

    public void AnimateReceiveMail()
    {
        StartCoroutine( AnimateReceiveMailInternal() );
    }

    /// <summary>
    /// Plays the arrival sequence: the door bell and the icon animation after 2 seconds, the
    /// explosion effect 1 second before the clip ends, then the static icon 0.9 seconds later.
    /// Example: a 3-second clip explodes 2 seconds into the animation.
    /// </summary>
    IEnumerator AnimateReceiveMailInternal()
    {
        // Wait 2 seconds
        yield return StartCoroutine( Utilities.WaitForRealtime( 2f ) );

        AudioManager.Singleton.Play( HomeBaseSounds.Singleton.doorBellMail );
        mailIconAnimated.animation.Play();

        // Play Explosion testing with length of animation of 1 second
        yield return StartCoroutine( Utilities.WaitForRealtime( mailIconAnimated.animation.clip.length - 1f ) );
        HomeBaseAccel.Instance.ExplodeMail();

        yield return StartCoroutine( Utilities.WaitForRealtime( 0.9f ) );
        mailIcon.renderer.enabled = true;
    }

    /// <summary>
    /// Swiping left moves to the next letter and swiping right to the previous one. Each does
    /// nothing at either end of the list, while the panel is closed, or during a slide.
    /// </summary>
    void SwipeLeft()
    {
        if (isAnimating || !isOpen)
            return;
        
        if (currentLetterIndex < letters.Count - 1)
            Open(currentLetterIndex + 1);
    }

    void SwipeRight()
    {
        if (isAnimating || !isOpen)
            return;
        
        if (currentLetterIndex > 0)
            Open(currentLetterIndex - 1);
    }

    /// <summary>
    /// Swiping down closes the panel, but only while it is open and not sliding.
    /// </summary>
    void SwipeDown()
    {
        if (isAnimating || !isOpen)
            return;
        
        Close();
    }
}
