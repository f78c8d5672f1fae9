/*
 * Static helpers that assign sprite sets to a Button's Image and SpriteState, and to a Toggle's
 * background and check mark, which are found by child name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpriteUtil{
    //============================================================
    // theButton.Spriteは、theSpriteSet[theOffset]がセットされているものとする
    public static void SetupButtonS (Transform theButton, Sprite[] theSprites, int theOffset = 0)
    {
        theButton.GetComponent <Image> ().sprite = theSprites [theOffset];

        // Needs four sprites starting at theOffset (normal, highlighted, pressed, disabled), and
        // the normal sprite doubles as the selected one; with theOffset 4, indices 4 to 7 are
        // read.
        var	aState = new SpriteState{
            selectedSprite = theSprites [theOffset],	// normal
            highlightedSprite = theSprites [theOffset + 1],
            pressedSprite = theSprites [theOffset + 2],
            disabledSprite = theSprites [theOffset + 3]
        };
        theButton.GetComponent <Button> ().spriteState = aState;
    }

    //============================================================
    // toggle.Sprite=Background.sprite=theSpriteSet[0], Background.child(0)<Checkmark>.Sprite=theSpriteSet[1]がセットされているものとする
    public static void SetupToggleT (Transform theToggle, Sprite[] theSprites)
    {
        // The children are looked up by name, and Find returns null when no child has that name.
        Transform	aBackground = theToggle.Find ("Background");
        aBackground.GetComponent <Image> ().sprite = theSprites [0];
        aBackground.Find ("Checkmark").GetComponent <Image> ().sprite = theSprites [1];
    }
}
