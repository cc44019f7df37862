/*
 * Drives one row of the store list for an InventoryItem. SetData fills the labels, dims locked
 * items, captures the icon's pixel-perfect scale and the glow scale, and starts looping tweens;
 * UpdateVisibility later refreshes everything from InventoryManager. OnOpen and OnClose call
 * AnimateBegin, which tweens the background height to 200 or 110 with AnimateUpdate each frame and
 * AnimateComplete at the end. LateUpdate lays out the icon, toggle and glow from the background's
 * current height every frame, so the layout follows the tween.
 */
using UnityEngine;
using System.Collections;

public class StoreItem : MonoBehaviour
{
    /// <summary>
    /// The icon is fitted inside 100 wide by 145 tall when open and 66 tall when closed.
    /// </summary>
    private const float MAX_ICON_WIDTH = 100.0f;
    private const float MAX_ICON_HEIGHT_OPEN = 145.0f;
    private const float MAX_ICON_HEIGHT_CLOSED = 66.0f;

    public UITable parentTable;
    /// <summary>
    /// Found from the table's parent in SetData and nudged in AnimateUpdate while closing.
    /// </summary>
    private UIDraggablePanel parentPanel;
    public GameObject itemBackground;
    public UILabel itemPrice;
    public UISprite itemPriceIcon;
    public UILabel itemTitle;
    public UISprite itemIcon;
    public UILabel itemNew;
    public UISprite itemGlow;
    public Transform itemToggleParent;
    public UILabel itemToggleText;
    public GameObject parentOpenItems;
    public UILabel itemDescription;
    public GameObject btnBuy;
    public GameObject spinnerLog;
    
    InventoryItem itemData;
    bool isTweening;
    bool isTweeningNew;
    bool isTweeningGlow;
    Vector3 btnBuyScale;
    Vector3 spinnerScale;
    /// <summary>
    /// Zero means not yet captured; SetData records each of these two scales once.
    /// </summary>
    Vector3 itemGlowOriginalScale = Vector3.zero;
    Vector3 iconPixelPerfectScale = Vector3.zero;
    /// <summary>
    /// Quantity last seen, compared in UpdateVisibility to detect a purchase.
    /// </summary>
    int savedQuantity;
    /// <summary>
    /// Far end of the price colour pulse started in SetData.
    /// </summary>
    Color UNPURCHASED_COLOR = new Color(0.6862745f, 0.3529412f, 0.5294118f, 1.0f);

    States state = States.CLOSED;

    void Start()
    {
        btnBuyScale = btnBuy.transform.localScale;
        spinnerScale = spinnerLog.transform.localScale;

        spinnerLog.SetActive(false);
        
        // Make store table and items clickable
        BoxCollider bounds = GetComponent<BoxCollider>();
        if (bounds != null)
        {
            // Widens the collider to 1200 along x so clicks anywhere across the row hit it.
            bounds.size = new Vector3(1200.0f, bounds.size.y, bounds.size.z);
        }    
    }

    void OnEnable()
    {
        parentOpenItems.SetActive(false);
        // Disabling stopped TweenNewLabel, so UpdateVisibility may start it again.
        isTweeningNew = false;
    }

    void LateUpdate()
    {
        // For a closed height of 110 this puts the icon at y -45, the toggle at -95 and the glow
        // at -80; at 200 they are -90, -185 and -170.
        float item_height = itemBackground.transform.localScale.y - 20;

        Vector3 iconLocal = itemIcon.transform.localPosition;
        iconLocal.y = -item_height / 2;
        itemIcon.transform.localPosition = iconLocal;

        Vector3 itemToggleLocal = itemToggleParent.transform.localPosition;
        itemToggleLocal.y = -1.0f * (itemBackground.transform.localScale.y - 15);
        itemToggleParent.transform.localPosition = itemToggleLocal;

        //Set the position of the glow relative to the center point of the item
        Vector3 itemGlowLocal = itemGlow.transform.localPosition;
        itemGlowLocal.y = -1.0f * (itemBackground.transform.localScale.y - 30);
        itemGlow.transform.localPosition = itemGlowLocal;

        // The glow scales with the icon relative to its closed size, so it keeps its captured
        // scale when closed and grows with the icon while opening.
        Vector3 itemGlowTween = itemGlowOriginalScale * (itemIcon.transform.localScale.x / GetIconClosedScale().x);
        itemGlow.transform.localScale = itemGlowTween;

        if (itemGlow.gameObject.activeInHierarchy && !isTweeningGlow)
        {
            // Sin maps into 0 to 2, giving an alpha between 0.65 and 0.9 with a period of about
            // 0.52 s; skipped while ToggleGlow fades the glow.
            itemGlow.alpha = 0.65f + ((Mathf.Sin(Time.time * 12.0f) + 1.0f) * 0.125f);
        }
    }

    public void SetData(InventoryItem _data)
    {
        itemData = _data;
        itemTitle.text = itemData.storeTitle;
        itemPrice.text = itemData.FormattedPrice;
        itemDescription.text = itemData.storeDescription;
        
        itemIcon.spriteName = itemData.storeIcon;

        // Locked items are dimmed, their icon button is disabled, and any nonempty locked title,
        // description or icon replaces the normal one.
        if(!itemData.Unlocked)
        {
            itemIcon.alpha = 0.35f;
            itemTitle.alpha = 0.35f;
            itemDescription.alpha = 0.50f;
            itemPrice.alpha = 0.35f;
            itemPriceIcon.alpha = 0.35f;

            itemIcon.GetComponent<UIButton>().enabled = false;

            if(itemData.storeTitleLocked != string.Empty)
            { 
                itemTitle.text = itemData.storeTitleLocked;
            }
            if(itemData.storeDescriptionLocked != string.Empty)
            {
                itemDescription.text = itemData.storeDescriptionLocked;
            }
            if(itemData.storeIconLocked != string.Empty)
            {
                itemIcon.spriteName = itemData.storeIconLocked;
            }
        }
        else
        {
            itemIcon.spriteName = itemData.storeIcon;
        }

        // Baseline for UpdateVisibility to tell that the quantity went up.
        savedQuantity = itemData.Quantity;

        // Get the table that should be repositioned
        if (parentTable == null)
        {
            parentTable = NGUITools.FindInParents<UITable>(gameObject);
        }

        if (parentTable != null)
        {
            parentPanel = parentTable.transform.parent.GetComponent<UIDraggablePanel>();
        }

        // UpdateVisibility replaces itemData with InventoryManager's entry for the same
        // storeIdentifier, so itemData must already be set.
        UpdateVisibility();

        // The buy button rocks back and forth about z in a ping-pong loop for the life of the row.
        Hashtable univseralLoopHashTable = new Hashtable();
        univseralLoopHashTable.Add("amount", Vector3.forward * -0.01f);
        univseralLoopHashTable.Add("looptype", iTween.LoopType.pingPong);
        univseralLoopHashTable.Add("time", 0.5f);
        univseralLoopHashTable.Add("ignoretimescale", true);
        univseralLoopHashTable.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.RotateBy(btnBuy.gameObject, univseralLoopHashTable);

        // The pixel-perfect scale is the base that GetIconOpenScale and GetIconClosedScale fit
        // into the size limits.
        if(iconPixelPerfectScale == Vector3.zero)
        {
            itemIcon.MakePixelPerfect();
            iconPixelPerfectScale = itemIcon.transform.localScale;
        }

        itemGlow.gameObject.SetActive(itemData.Activated);

        if(itemGlowOriginalScale == Vector3.zero)
        {
            itemGlowOriginalScale = itemGlow.transform.localScale;
        }

        // Pulses the price colour for a consumable bought with logs that is not yet owned and can
        // be afforded; logs must be at least the price.
        if(itemData.Quantity == 0 && itemData.Unlocked && !itemData.storePriceIsCash && InventoryManager.Instance.Logs >= itemData.storePrice && itemData.storeCanConsume)
        {
            // The tween name carries storeIdentifier so UpdateVisibility can stop this exact pulse
            // when the quantity rises from 0; BuyGlowUpdate blends the price colour each frame.
            iTween.ValueTo(gameObject, iTween.Hash(
                "name", "buyGlowTween" + itemData.storeIdentifier.ToString(),
                "from", 0.0f,
                "to", 1.0f,
                "time", 0.75f,
                "ignoretimescale", true,
                "looptype", iTween.LoopType.pingPong,
                "easetype", iTween.EaseType.easeInOutSine,
                "onupdate", "BuyGlowUpdate"
                ));
        }

        // The row starts closed, so the icon starts at closed size.
        itemIcon.transform.localScale = GetIconClosedScale();
    }

    public InventoryItem GetData()
    {
        // GetData never returns null; an empty InventoryItem is created if none was set.
        if (itemData == null)
        {
            itemData = new InventoryItem();
        }

        return itemData;
    }

    // Close the store item - OnClick
    public void OnClose()
    {
        // Ignored while a tween runs or when already closed.
        if (isTweening || state == States.CLOSED)
        {
            return;
        }

        parentOpenItems.SetActive(false);

        isTweening = true;
        // AnimateBegin branches on the old state, so state is changed only afterwards.
        AnimateBegin();
        state = States.CLOSED;
    }

    // Open the store item - OnClick
    public void OnOpen()
    {
        if (isTweening || state == States.OPEN)
        {
            return;
        }

        isTweening = true;
        AnimateBegin();
        state = States.OPEN;

        itemNew.gameObject.SetActive(false);

        // Opening an unlocked unread item marks it read, so the new label stays hidden from then
        // on.
        if (itemData.Unlocked && !itemData.Read)
        {
            SaveData.SetInventoryRead(itemData, true);
        }

        ResearchManager.Instance.StoreItemDetails(itemData);
    }

    public void UpdateVisibility()
    {
        itemData = InventoryManager.Instance.GetInventoryItem(itemData.storeIdentifier);

        // The on/off toggle shows only for items that can be activated and are owned.
        itemToggleParent.gameObject.SetActive(itemData.storeCanActivate && itemData.Quantity > 0);

        itemPrice.text = itemData.FormattedPrice;

        if (itemData.Activated)
        {
            // On activation the glow is shown at alpha 0 and ToggleGlow fades it up to 0.65.
            if (!itemGlow.gameObject.activeInHierarchy)
            {
                itemGlow.alpha = 0;
                itemGlow.gameObject.SetActive(true);
                ToggleGlow();
            }

            itemToggleText.text = "ON";
        }
        else
        {
            // On deactivation the glow fades to 0 and ToggleGlowComplete then hides it.
            if (itemGlow.gameObject.activeInHierarchy)
            {
                ToggleGlow();
            }

            itemToggleText.text = "OFF";
        }

        if (itemData.Quantity > 0)
        {
            if (itemData.storeCanConsume)
            {
                itemTitle.text = itemData.storeTitle + " (" + itemData.Quantity.ToString() + ")";
            }
            else
            {
                // An owned item that is not consumable cannot be bought again, so its price and
                // buy controls are hidden.
                itemPrice.gameObject.SetActive(false);
                itemPriceIcon.gameObject.SetActive(false);
                btnBuy.gameObject.SetActive(false);
                spinnerLog.SetActive(false);
            }

            // A rise in quantity punches the title; a rise from 0 also stops the price pulse and
            // resets the price to white.
            if (itemData.Quantity > savedQuantity)
            {
                if (savedQuantity == 0)
                {
                    //It was taken up from 0 to 1 quantity
                    iTween.StopByName(gameObject, "buyGlowTween" + itemData.storeIdentifier.ToString());
                    itemPrice.color = Color.white;
                }

                iTween.PunchScale(itemTitle.gameObject, Vector3.one * 7.0f, 0.75f);
                savedQuantity = itemData.Quantity;
            }
        }

        if (state == States.OPEN)
        {
            itemNew.gameObject.SetActive(false);
        }
        else if (state == States.CLOSED)
        {
            if (itemData.Unlocked && !itemData.Read)
            {
                itemNew.gameObject.SetActive(true);
                // Started by name; TweenNewLabel exits at once if a loop is already running.
                StartCoroutine("TweenNewLabel");
            }
            else
            {
                itemNew.gameObject.SetActive(false);
            }
        }

        // Cash prices have no log icon, so the price takes the icon's place; when open and
        // settled, the buy button and spinner follow PurchaseManager's purchasing flag.
        if(itemData.storePriceIsCash)
        {
            itemPriceIcon.gameObject.SetActive(false);
            itemPrice.transform.position = itemPriceIcon.transform.position;

            //If we aren't animating to close/open it and it's in the open state
            if (!isTweening && state == States.OPEN)
            {
                btnBuy.SetActive(!PurchaseManager.Singleton.IsPurchasing);
                spinnerLog.SetActive(PurchaseManager.Singleton.IsPurchasing);
            }
        }
    }

    void ToggleGlow()
    {
        isTweeningGlow = true;

        // Fades over 0.25 s to 0.65 for an activated item and to 0 otherwise.
        float glowTo = itemData.Activated ? 0.65f : 0.0f;

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", itemGlow.alpha,
            "to", glowTo,
            "time", 0.25f,
            "ignoretimescale", true,
            "onupdate", "ToggleGlowUpdate",
            "oncomplete", "ToggleGlowComplete"
            ));
    }

    void ToggleGlowUpdate(float glowValue)
    {
        itemGlow.alpha = glowValue;
    }

    void ToggleGlowComplete()
    {
        isTweeningGlow = false;
        // After the fade, the glow stays shown only if the item is activated.
        itemGlow.gameObject.SetActive(itemData.Activated);
    }

    void BuyGlowUpdate(float glowValue)
    {
        // glowValue 0 gives white and 1 gives UNPURCHASED_COLOR; the ping-pong sweeps between
        // them.
        Color lerp = Color.Lerp(Color.white, UNPURCHASED_COLOR, glowValue);
        itemPrice.color = lerp;
    }

    IEnumerator TweenNewLabel()
    {        
        // Keeps a second call from starting a parallel punch loop.
        if(isTweeningNew)
        {
            yield break;
        }

        isTweeningNew = true;

        while(true)
        {
            iTween.PunchScale(itemNew.gameObject, Vector3.one * 5.0f, 1.0f);
            // Punches every 2 s until the object is disabled; OnEnable resets isTweeningNew.
            yield return new WaitForSeconds(2.0f);
        }
    }

    void AnimateBegin()
    {
        // Paired with ItemTweenEnd in AnimateComplete.
        StoreManager.Instance.ItemTweenStart();

        float tweenTo = 0.0f;

        // A CLOSED state here means the row is opening.
        if (state == States.CLOSED)
        {
            tweenTo = 200.0f;
            itemDescription.alpha = 0;
            parentOpenItems.SetActive(true);

            GameObject buyObject = btnBuy;
            Vector3 buyScale = btnBuyScale;

            // While a cash purchase is running, the spinner is animated in place of the buy
            // button.
            if(itemData.storePriceIsCash)
            {
                buyObject = PurchaseManager.Singleton.IsPurchasing ? spinnerLog : btnBuy;
                buyScale = PurchaseManager.Singleton.IsPurchasing ? spinnerScale : btnBuyScale;

            }
            // The buy control appears only for unlocked items that are consumable or not yet
            // owned; when the spinner is chosen, the buy button is hidden.
            if (itemData.Unlocked && (itemData.storeCanConsume || itemData.Quantity <= 0))
            {
                buyObject.SetActive(true);
                btnBuy.SetActive(buyObject == btnBuy); 
            }
            else
            {
                btnBuy.SetActive(false);
            }
            buyObject.transform.localScale = Vector3.zero;
            // Named buyScale so that closing can stop this tween on either object.
            iTween.ScaleTo(buyObject, iTween.Hash("name", "buyScale", "scale", buyScale, "delay", 0.1f, "time", 0.35f * Time.timeScale));
            iTween.ScaleTo(itemIcon.gameObject, GetIconOpenScale(), 0.75f * Time.timeScale);
        }
        else
        {
            tweenTo = 110.0f;
            itemDescription.gameObject.SetActive(false);
            btnBuy.SetActive(false);
            iTween.StopByName(btnBuy, "buyScale");
            spinnerLog.SetActive(false);
            iTween.StopByName(spinnerLog, "buyScale");
            iTween.ScaleTo(itemIcon.gameObject, GetIconClosedScale(), 0.75f * Time.timeScale);
        }

        Hashtable backgroundValues = new Hashtable();
        backgroundValues.Add("onupdatetarget", gameObject);
        backgroundValues.Add("onupdate", "AnimateUpdate");
        // Passed to AnimateUpdate as the time after which the description may fade in, 0.2 s
        // scaled by timeScale from now.
        backgroundValues.Add("onupdateparams", Time.time + (0.2f * Time.timeScale));
        backgroundValues.Add("oncompletetarget", gameObject);
        backgroundValues.Add("oncomplete", "AnimateComplete");
        backgroundValues.Add("time", 0.35f);
        backgroundValues.Add("ignoretimescale", true);
        backgroundValues.Add("easetype", iTween.EaseType.easeOutQuad);
        // Only the background's y scale is tweened; LateUpdate moves the other parts to follow it.
        backgroundValues.Add("y", tweenTo);
        iTween.ScaleTo(itemBackground.gameObject, backgroundValues);
    }

    public void AnimateUpdate(float startTweenTextTime)
    {
        if (state == States.OPEN)
        {
            if (Time.time > startTweenTextTime)
            {
                itemDescription.gameObject.SetActive(true);
                // Moves 20% of the way toward 1, or 0.35 when locked, per update: from 0 it goes
                // 0.2, 0.36, 0.488.
                itemDescription.alpha = Mathf.Lerp(itemDescription.alpha, itemData.Unlocked ? 1 : 0.35f, 0.2f);
            }
        }
        else if (state == States.CLOSED)
        {
            // While closing, shifts the scroll bar value by a tiny amount on each update, using
            // the panel found in SetData.
            parentPanel.verticalScrollBar.scrollValue -= 0.00001f;
        }
    }

    public void AnimateComplete()
    {
        StoreManager.Instance.ItemTweenEnd();

        isTweening = false;

        Vector3 newScale = itemBackground.transform.localScale;
        BoxCollider bounds = GetComponent<BoxCollider>();
        Vector3 newCenter = bounds.center;
        Vector3 newSize = bounds.size;

        if (state == States.OPEN)
        {
            // Snaps to the exact target height so the collider matches it.
            newScale.y = 200;
        }
        else if (state == States.CLOSED)
        {
            newScale.y = 110;
        }

        itemBackground.transform.localScale = newScale;

        // The collider hangs below the pivot: at height 200 its center is -100 and its size 200.
        newCenter.y = -1.0f * (newScale.y / 2);
        newSize.y = newScale.y;

        bounds.center = newCenter;
        bounds.size = newSize;
        
        // Runs after isTweening is cleared, so the cash buy button and spinner state is applied.
        UpdateVisibility();
    }

    Vector3 GetIconOpenScale()
    {
        // For a 50 by 80 pixel-perfect icon, open uses min(2, 1.8125) and gives about 90.6 by 145;
        // closed uses min(2, 0.825) and gives 41.25 by 66.
        float scale = Mathf.Min(MAX_ICON_WIDTH / iconPixelPerfectScale.x, MAX_ICON_HEIGHT_OPEN / iconPixelPerfectScale.y);
        return iconPixelPerfectScale * scale;
    }

    Vector3 GetIconClosedScale()
    {
        float scale = Mathf.Min(MAX_ICON_WIDTH / iconPixelPerfectScale.x, MAX_ICON_HEIGHT_CLOSED / iconPixelPerfectScale.y);
        return iconPixelPerfectScale * scale;
    }

    private enum States
    {
        OPEN,
        CLOSED
    }
}
