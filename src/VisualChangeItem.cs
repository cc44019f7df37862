using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Visual change item.
/// </summary>
public class VisualChangeItem : MonoBehaviour {
    
    /// <summary>
    /// All the materials ona specific object, the cut and uncut materials
    /// </summary>
    public Material[] allMaterials;
    
    /// <summary>
    /// used for the clouds, since they don't have a triangle, when we react we want to disable certain renderers and turn on other game objects with renders that we want to use.
    /// </summary>
    public Renderer[] disableRenderersOnCut;

    public GlowLine[] newGlowLines;

    /// <summary>
    /// Disables these gameobjects when it fades away
    /// </summary>
    public GameObject[] disableOnFade;
    
    /// <summary>
    /// whether or not the color changes when its cut
    /// </summary>
    public bool changeColorOnCut = true;

    /// <summary>
    /// If the color changes when its cut, should we display the intermediate color if its not completed
    /// </summary>
    public bool colorIntermediate = true;

    public Color completeColor = new Color(0f, 1f, 0f, 1f);
    public Color intermediateColor = new Color(1f, 1f, 0f, 1f);


    void Awake(){
        UpdateMatList();
    }

    /// <summary>
    /// Renderer.materials gives per-renderer instances, so recolouring changes only this object.
    /// Call this again if renderers are added.
    /// </summary>
    public void UpdateMatList() {
        List<Material> mats = new List<Material>();

        Renderer[] renderers = transform.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in renderers) {

            for (int i = 0; i < r.materials.Length; i++) {
                mats.Add(r.materials[i]);
            }
        }
        allMaterials = mats.ToArray();
    }

    /// <summary>
    /// If the object is cut it changes its color and materials and whatnot
    /// </summary>
    public void Cut(TossableItem tossItem) {
        if (changeColorOnCut) {
            if (tossItem.IsComplete) {

                foreach (Renderer r in disableRenderersOnCut) {
                    r.enabled = false;
                }

                // Started by name, so RevertApplyColor can stop it with StopCoroutine using the
                // string.
                StartCoroutine("WaitToApplyColor", completeColor);

                if (newGlowLines != null) {

                    foreach (GlowLine gl in newGlowLines) {
                        // Assumes each glow line has a renderer; the array entries must not be
                        // null.
                        gl.renderer.enabled = true;
                        gl.enabled = true;
                    }
                }

            } else { //if Item is intermediate piece
                if (colorIntermediate) {
                    StartCoroutine("WaitToApplyColor", intermediateColor);
                }
            }
        }
    }
    
    /// <summary>
    /// If the object is uncut it reverts its color and materials and whatnot
    /// </summary>
    public void UnCut(TossableItem tossItem) {
        if (changeColorOnCut) {
            if (!tossItem.IsComplete) {
                // Both branches revert the colour; only the incomplete case also hides the glow
                // lines.
                RevertApplyColor();

                if (newGlowLines != null) {
                    foreach (GlowLine gl in newGlowLines) {
                        gl.renderer.enabled = false;
                        gl.enabled = false;
                    }
                }
            } else {
                RevertApplyColor();
            }
        }
    }

    /// <summary>
    /// Applies the color ot the object when its done.
    /// </summary>
    private IEnumerator WaitToApplyColor(Color applyColor) {
        TossableItem tossItem = GetComponent<TossableItem>();

        if (tossItem != null) {
            // The colour waits until the fire and ice effects finish, then is chosen again, since
            // the item may have become complete in the meantime.
            while ((tossItem.specialFireGO != null && tossItem.specialFireGO.activeInHierarchy) || 
                (tossItem.specialIceGO != null && tossItem.specialIceGO.activeInHierarchy)) {
                //wait until special particles do their thing
                yield return null;
            }
            if(tossItem.IsComplete){
                applyColor = completeColor;
            }
        }

        ApplyColor(applyColor);
    }

    public void ApplyColor(Color color) {

        foreach (Material m in allMaterials) {

            Shader mShader = m.shader;
            //don't apply color to these shaders, we want to use their texture instead of hijacking the shader and using our color...
            if (mShader == InteractionController.singleton.tk2DTransparentShader || mShader == InteractionController.singleton.alphaSelfIllumShader
                || mShader == InteractionController.singleton.additiveShader) {

                continue;                
            }

            // Switching to the vertex-lit shader marks the material as coloured; RevertApplyColor
            // restores only materials on that shader.
            m.shader = InteractionController.singleton.vertexLitShader;
            m.SetColor("_Emission", color);
            m.color = color;
            m.SetFloat("_Shininess", 0f);
        }
    }

    public void Failure() {
        Collider[] sColliders = GetComponentsInChildren<Collider>();
        foreach (Collider c in sColliders) {
            // Trigger colliders stop the item hitting others while it drops 2 units over one
            // second.
            c.isTrigger = true;
        }
            
        float amount = 2;

        iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y - amount, "time", 1f, "ignoretimescale", true, "easetype", iTween.EaseType.easeInQuad));
        StartCoroutine(FadeAndDestroyLog(0.3f));
    }
    
    public void RevertApplyColor() {

        StopCoroutine("WaitToApplyColor");

        Shader mobileDiffuseShader = InteractionController.singleton.mobileDiffuseShader;

        foreach (Material m in allMaterials) {
            // Only materials recoloured by ApplyColor go back to mobile diffuse; all others stay
            // as they are.
            if(m.shader != InteractionController.singleton.vertexLitShader){
                continue;
            }else{
                m.shader = mobileDiffuseShader;
            }
        }
    }

    public IEnumerator FadeAndDestroyLog(float delay) {
        yield return StartCoroutine(Utilities.WaitForRealtime(delay));
        FadeAndDestroyLog();
    }
    
    public void FadeAndDestroyLog() {
        if (disableOnFade != null) {
            foreach (GameObject g in disableOnFade) {
                g.SetActive(false);
            }
        }
        
        foreach (Material m in allMaterials) {
            //gotta make it transparent
            if(m.shader != InteractionController.singleton.additiveNonMobileShader){
                // FadeTo needs a shader with alpha; additive non-mobile materials keep their
                // shader.
                m.shader = InteractionController.singleton.transparentDiffuseShader;
            }
        }
        
        //plane itself
        iTween.FadeTo(gameObject, iTween.Hash("time", 0.3f, "alpha", 0, "ignoretimescale", true, "oncomplete", "DestroyLog", "oncompleteparams", gameObject, "oncompletetarget", gameObject));
    }
    

    /// <summary>
    /// iTween calls this by name through oncomplete, so renaming it breaks the fade.
    /// </summary>
    private void DestroyLog() {
        //if this log being destroyed is a tossable item base script, we have to do some more stuff besides just destroying it
        if (transform.GetComponent<TossableItem>() != null) {
            transform.GetComponent<TossableItem>().RemoveFromSceneAndDestroy();
        } else {
            Destroy(gameObject, 0.5f);
        }
    }
}
