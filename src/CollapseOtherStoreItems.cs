/*
 * On click, closes every expandable toggle under the grandparent except those sharing this
 * object's parent, then asks the enclosing UITable to reposition when any toggle was found.
 */
using UnityEngine;

public class CollapseOtherStoreItems : MonoBehaviour 
{ 
    void OnClick()
    {
        ExpandableStoreItemToggle[] expandableStoreItemToggles = gameObject.transform.parent.parent.GetComponentsInChildren<ExpandableStoreItemToggle>();
        
        foreach (ExpandableStoreItemToggle toggle in expandableStoreItemToggles)
        {
            if (toggle.transform.parent.gameObject != gameObject.transform.parent.gameObject)
            {
                toggle.Close();
            }
        }

        if (expandableStoreItemToggles.Length > 0)
        {
            UITable table = NGUITools.FindInParents<UITable>(gameObject);
            table.repositionNow = true;
        }
    }
}
