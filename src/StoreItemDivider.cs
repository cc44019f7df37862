/*
 * Heads a section of the store list: widens its collider to 1200 so the whole row is clickable,
 * sizes the background to the title, and on click toggles the expand and collapse component on the
 * help object set by SetHelp.
 */
using UnityEngine;

public class StoreItemDivider : MonoBehaviour
{
    public UILabel title;
    public UISlicedSprite background;

    StoreItemDividerHelp dividerHelp;

    // Use this for initialization
    void Start()
    {
        // Make store table and items clickable
        BoxCollider bounds = GetComponent<BoxCollider>();
        if (bounds != null)
        {
            bounds.size = new Vector3(1200.0f, bounds.size.y, bounds.size.z);
        }
    }


    void OnClick()
    {
        if (dividerHelp != null)
        {
            dividerHelp.GetComponent<StoreItemHelpExpandAndCollapse>().Toggle();
        }
    }

    public void SetTitle(string newTitle)
    {
        title.text = newTitle;

        Vector3 scale = background.transform.localScale;
        // The background width is the title's width plus 50; a relative width of 4 at scale 20
        // gives 130.
        scale.x = title.relativeSize.x * title.transform.localScale.x + 50.0f;
        background.transform.localScale = scale;
    }

    public void SetHelp(StoreItemDividerHelp help)
    {
        dividerHelp = help;
    }

}
