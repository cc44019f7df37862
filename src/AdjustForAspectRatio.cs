/*
 * At Awake, classifies the screen by its width over height and copies position and scale from On43
 * or On32 onto this transform, then disables itself; subclasses extend Apply.
 */
using UnityEngine;

public class AdjustForAspectRatio : MonoBehaviour
{
    [SerializeField]
    public Transform On43;
    [SerializeField]
    public Transform On32;

    protected bool is43;
    protected bool is32;
    protected bool hasBeenApplied;

    private void Awake()
    {
        float aspectRatio = (float)ScreenEx.width / (float)ScreenEx.height;
        // Below 1.4 counts as 4:3 (1024/768 ≈ 1.33), 1.4 to 1.51 as 3:2 (960/640 = 1.5); wider
        // screens, such as 16:9 ≈ 1.78, set neither flag and keep their transform.
        if (aspectRatio < 1.4)
        {
            is43 = true;
            is32 = false;
        }
        else
        {
            is43 = false;
            if (aspectRatio <= 1.51)
            {
                is32 = true;
            }
        }
        Apply();
    }

    protected virtual void Apply()
    {
        if (is43 && On43 != null)
        {
            transform.position = On43.position;
            transform.localScale = On43.localScale;
        }
        else if (is32 && On32 != null)
        {
            transform.position = On32.position;
            transform.localScale = On32.localScale;
        }
        hasBeenApplied = true;
        enabled = false;
    }

    private void Update()
    {
        if (!hasBeenApplied)
        {
            Apply();
        }
    }
}
