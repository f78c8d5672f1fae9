using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the card artwork from a dropdown and keeps the dropdown in step with the saved choice.
/// </summary>
public class CardTypeSelector : MonoBehaviour
{
   public CardSpriteProvider   itsSpriteProvider;
   public Dropdown             itsDropdown;
   private int                 itsCardType;
   
   /// <summary>
   /// Start is called just before any of the Update methods is called the first time.
   /// </summary>
   void Start() {
      itsCardType = itsSpriteProvider.RefTextureIndex();
      // The value is set without notifying listeners, so startup does not fire CardTypeChanged and
      // rebuild the sprites.
      itsDropdown.SetValueWithoutNotify(itsCardType);
   }

   public void CardTypeChanged(int theValue) {
      // Reselecting the current style does nothing, which avoids a rebuild and a prefs write.
      if (theValue != itsCardType) {
         itsCardType = theValue;
         itsSpriteProvider.SetTextureIndex(itsCardType);
      }
   }

   public void SetOperationAvail(bool theValue) {
      itsDropdown.interactable = theValue;
   }
}
