/*
 * Reacts to the "Cut" message once its tossable item is complete, hitting the frozen timer and
 * spawning a freeze-time bonus swipe, only the first time.
 */
using UnityEngine;

public class TimeFreezeItem : MonoBehaviour 
{
    private bool _beenUsed;

    public void Cut( TossableItem tossItem )
    {
        if ( tossItem.IsComplete && !_beenUsed )
        {
            FrozenTimer.singleton.TimerLogHit();
            // Spawn Bonus Swipe
            VisualMessageManager.Instance.SpawnBonusSwipe( PopBonusSwipe.BonusSwipeType.FreezeTime, transform.position );
            _beenUsed = true;
        }
    }
}
