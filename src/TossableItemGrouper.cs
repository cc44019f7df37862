using UnityEngine;

/// <summary>
/// Builds loose pieces and joins them onto other pieces with fixed joints. The grouper object
/// destroys itself in Start, so only the pieces stay.
/// </summary>
public class TossableItemGrouper : MonoBehaviour {
    
    // This is for items the don't have predictable locations, and needs to be matched onto other items that have locations that are predictable and already matched to screen edges
    // item must match onto item that matches, if it matches properly the hinged to item will activate

    private bool initOnAwake = true;
    
    void Awake() {
        if(initOnAwake){
            // initOnAwake is private and always true here, so Init always runs in Awake.
            Init();
        }
    }

    void Start() {
        //destroy here so you can edit this script in edit mode; the pieces are let go first so they stay
        transform.DetachChildren();
        Destroy(gameObject);
    }
    
    /// <summary>
    /// Sets up logs and groups certain logs together.
    /// </summary>
    public void Init() {
        //Turn dynamic loaders into final gameobjects
        foreach (Transform childTrans in transform) {
            DynamicTossableItemLoader loader = childTrans.GetComponent<DynamicTossableItemLoader>();
            if (loader != null) {
                loader.DynamicallyCreate();
            }
        }
        
        //Loop through each and add fix pin joints. Pin joints match up groups of logs that items need to be to complete other multi-log items. 
        foreach (Transform childTrans in transform) {
            DynamicTossableItemLoader loader = childTrans.GetComponent<DynamicTossableItemLoader>();
            // Assumes every child is a loader; a child without one throws here.
            TossableItem myTossableItem = loader.GetComponentInChildren<TossableItem>();

            //"Adding Item Specific Scripts" section ------------------
            //Add scripts that must be indvidually added (i.e. not required on every item) to each item.
            //It really just amounts to adding groupItem script to each, since bundles are composed of group items.
            myTossableItem.gameObject.AddComponent<GroupItem>();

            StartForce startForce = childTrans.GetComponent<StartForce>();
            if (startForce != null) {
                StartForce sf = myTossableItem.gameObject.AddComponent<StartForce>();
                // Copies only the force value onto a fresh StartForce, because the loader child
                // that carries the original is destroyed.
                sf.force = startForce.force;
            }

            if (loader.itemToHingeTo != null) {
                TossableItem itemHingeTo = loader.itemToHingeTo.GetComponentInChildren<TossableItem>();
                FixedJoint joint = myTossableItem.gameObject.AddComponent<FixedJoint>();
                joint.connectedBody = itemHingeTo.rigidbody; 
            }
        }
        
        //The transform of the logs are off now that they have been parented, so again fix it here
        foreach (Transform childTrans in transform) {
            TossableItem tossItem = childTrans.GetComponentInChildren<TossableItem>();
            if (tossItem != null) {
                // Pieces are kept as direct children so they survive after the loaders are removed
                // below, and are let go in Start.
                tossItem.transform.parent = transform;
            }
        }

        //destroy all the children that are no longer needed. Only keep the ones that are Tossable logs.
        for (int i = 0; i < transform.childCount; i++) {
            if(transform.GetChild(i).GetComponent<TossableItem>() == null){
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
