/*
 * Assigns the UI button sprites and the joker image from the CardSpriteProvider on the same
 * object, once at Start and again whenever CardTextureChanged is called, so the UI follows a
 * change of card texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpriteSetup : MonoBehaviour {
  //----------------------------------------------------------------

  public Transform itsMainConsole;
  public Transform itsHelpPanel;

  //================================================================

  void Start()
  {
    SetupSprites();
  }

  public void CardTextureChanged()
  {
    SetupSprites();
  }

  private void SetupSprites()
  {
    CardSpriteProvider theSpriteProvider = GetComponent<CardSpriteProvider>();
    Sprite [] theButtonTable = theSpriteProvider.GetUiButtonTable();
    Sprite theJokerSprite = theSpriteProvider.GetCardFace(4, 0);

    // Buttons are found by child name under the main console and the help panel, so these names
    // must match the hierarchy; each button passes a different table offset, 0, 4, 8 and 12, to
    // UiSpriteUtil.
    UiSpriteUtil.SetupButtonS(itsMainConsole.Find("QuitButton"), theButtonTable, 0);
    UiSpriteUtil.SetupButtonS(itsMainConsole.Find("StartButton"), theButtonTable, 4);
    UiSpriteUtil.SetupButtonS(itsMainConsole.Find("HelpButton"), theButtonTable, 8);
    UiSpriteUtil.SetupButtonS(itsHelpPanel.Find("CloseButton"), theButtonTable, 12);
    itsHelpPanel.Find("JokerDisplay").Find("JokerImage").GetComponent<Image>().sprite = theJokerSprite;
  }
}

//----------------------------------------------------------------
