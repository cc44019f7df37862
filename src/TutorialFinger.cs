/*
 * Shows the finger sprite on mobile and the mouse sprite elsewhere, chosen once at Start.
 */
using UnityEngine;

public class TutorialFinger : MonoBehaviour {

    public tk2dSprite sprite;

    void Start() {
        if (Utilities.IsMobile) {
            sprite.spriteId = sprite.GetSpriteIdByName("finger");
        } else {
            sprite.spriteId = sprite.GetSpriteIdByName("mouse");
        }
    }
}
