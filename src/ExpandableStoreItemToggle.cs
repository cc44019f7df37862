using UnityEngine;

/// <summary>
/// Click-to-expand control: shows the ToEnable object, hides itself and re-layouts the enclosing
/// table.
/// </summary>
public class ExpandableStoreItemToggle : MonoBehaviour
{
    public GameObject ToEnable; 
    public bool updateTable = true;

    UITable mTable;

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void OnClick ()
    {   
		if (ToEnable != null) 
        {
			ToEnable.SetActive(true);
			// Begin is optional on the receiver, so objects without it raise no error.
			ToEnable.SendMessage("Begin", SendMessageOptions.DontRequireReceiver);
		}

        // The toggle hides itself once used; Close hides it too.
        gameObject.SetActive(false);
        if(updateTable)
        {
            // Get the table that should be repositioned
            if (mTable == null)
            {       
                mTable = NGUITools.FindInParents<UITable>(gameObject);

                // It's possible that the table itself is disabled, and we get a NULL. 
                if(mTable == null)
                {
                    // With no table found, table updates are turned off for good and the lookup is
                    // not tried again.
                    updateTable = false;
                    return;
                }
            }

            // Reposition the table within the panel instead of resetting the panel
            mTable.repositionNow = true;
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
