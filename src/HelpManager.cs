/*
 * Shows one help page at a time from text assets, with one button and one mark per page. The first
 * enable sizes the text cache and opens page 0. Each page's text is read from its asset on the
 * first visit and reused after that. The joker display is shown only on page 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour {
  //----------------------------------------------------------------

  public Text itsHelpDisplay;
  public GameObject itsJokerDisplay;
  public TextAsset [] itsHelpText;
  public Button [] itsPageButton;
  public Image [] itsPageMark;

  //----------------------------------------------------------------
  private int itsCurrentPage = -1;
  private string [] itsHelpString;
  private int itsHelpSize;
  //================================================================

  void OnEnable()
  {
    // A size of zero means the cache has not been built yet, so later enables keep the page that
    // was last shown.
    if (itsHelpSize == 0) {
      itsHelpSize = itsHelpText.Length;
      itsHelpString = new string[itsHelpSize];
      for (int inx = 0; inx < itsHelpSize; ++inx) {
        itsHelpString[inx] = null;
      }
      MovePage(0);
    }
  }

  public void MovePage(int thePage)
  {
    if (thePage != itsCurrentPage) {
      // The page starts at -1, so on the first move there is no previous button or mark to
      // restore.
      if (0 <= itsCurrentPage) {
        itsPageButton[itsCurrentPage].interactable = true;
        // The mark of an unselected page is fully transparent; the selected page's mark gets the
        // same colour at alpha 1.
        itsPageMark[itsCurrentPage].color = new Color(0.0f, 0.0f, 0.2f, 0.0f);
      }
      itsCurrentPage = thePage;
      itsPageButton[itsCurrentPage].interactable = false;
      itsPageMark[itsCurrentPage].color = new Color(0.0f, 0.0f, 0.2f, 1.0f);
      if (itsHelpString[itsCurrentPage] == null) {
        itsHelpString[itsCurrentPage] = itsHelpText[itsCurrentPage].text;
      }
      itsHelpDisplay.text = itsHelpString[itsCurrentPage];
      itsJokerDisplay.SetActive(itsCurrentPage == 0);
    }
  }

  public void CloseHelp()
  {
    // Closing deactivates the parent object, not this one.
    transform.parent.gameObject.SetActive(false);
  }
}

//----------------------------------------------------------------
