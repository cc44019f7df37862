using System.Collections;
using UnityEngine;

/// <summary>
/// Tutorial sheet.
/// it has a box collider, so thats how the user taps it
/// </summary>
public class TutorialSheet : MonoBehaviour {
    
    #region Public Fields
    
    /// <summary>
    /// if its the tutorial's turn to be clickable
    /// </summary>
    public bool clickThroughEnabled = false;
    /// <summary>
    /// If the click is complete (tutorial is done) - set to true if it is
    /// </summary>
    public bool clickComplete = false;
    
    /// <summary>
    /// Name of the tutorial image
    /// </summary>
    public string tutorialImageName = string.Empty;
    
    public Renderer tutorialImgRenderer;
    
    #endregion
    
    /// <summary>
    /// The sheet must sit at the world origin for its layout.
    /// </summary>
    void Start() {
        //set it to zero just in case its not
        transform.position = Vector3.zero;
        
        if (tutorialImageName != string.Empty) {
            tutorialImgRenderer.material.mainTexture = Resources.Load("TutorialImages/" + tutorialImageName, typeof(Texture2D)) as Texture2D;
        }

        // Assumes a child at Bubble/Tap To Continue with a tk2dTextMesh; Commit is needed for the
        // new text to show.
        tk2dTextMesh tapContinueMesh = transform.Find("Bubble/Tap To Continue").GetComponent<tk2dTextMesh>();
        tapContinueMesh.text = (Utilities.IsMobile ? "TAP" : "CLICK") + " HERE TO CONTINUE";
        tapContinueMesh.Commit();
    }
    
    
    private void MoveOffScreen() {
        Destroy(gameObject);
    }
    
    #region public helper methods
    
    /// <summary>
    /// basically just listening for the button to be hit
    /// </summary>
    public void ButtonHit() {
        // Accepts a single tap, and only after Run has enabled clicking.
        if (clickThroughEnabled && !clickComplete) {
            clickComplete = true;
            MoveOffScreen();
        }
    }
    
    /// <summary>
    /// Runs the sheet
    /// </summary>
    public IEnumerator Run() {
        //wait a very sort local application time before making this intractable, it can get ugly quickly and the tutorial can go off accidentally without this
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < 0.5f) {
            yield return null;
        }
        //time has passed
        
        clickThroughEnabled = true;
        while (true) {
            if (clickComplete) {
                //wait a given time and quit
                startTime = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup - startTime < .2f) {
                    yield return null;
                }
                break;
            }
            yield return null;
        }
    }
    
    #endregion
}
