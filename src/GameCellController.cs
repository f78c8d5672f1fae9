/*
 * Controls one card slot on the table: it holds the slot's suit and number, shows a back or face
 * sprite, and listens for left clicks only while the card lies face down. A slot is vacant, closed
 * or open. PlaceCard closes it, a click or OpenCard opens it, CloseCard turns it back over, and
 * RemoveCard empties it. A click reports the opening to the host by cell index. CardTextureChanged
 * refreshes the sprites after the sheet changes.
 */
using UnityEngine;

public class GameCellController : MonoBehaviour
{
   private enum enumCellStatus {
      VAC, CLOSE, OPEN
   };
   
   private SpriteRenderer    itsRenderer;
   private MouseClickReceiver itsReceiver;
   private GameMasterController itsHost;
   
   private CardSpriteProvider itsSpriteProvider;
   private Sprite            itsBackSprite;
   private Sprite            itsFaceSprite;
   /// <summary>
   /// A value of -1 in both fields marks a vacant slot.
   /// </summary>
   private int itsSuit   = -1;
   private int itsNumber = -1;
   private int itsCellIndex;
   private enumCellStatus itsStatus;
   
   
   /// <summary>
   /// Awake is called when the script instance is being loaded.
   /// </summary>
   void Awake() {
      itsRenderer = GetComponent<SpriteRenderer>();
      itsReceiver = GetComponent<MouseClickReceiver>();
   }

   /// <summary>
   /// Must run before PlaceCard, since it supplies the provider and the back sprite that PlaceCard
   /// uses.
   /// </summary>
   public void Setup(int theCellIndex, GameMasterController theHost, CardSpriteProvider theSpriteProvider) {
      itsCellIndex = theCellIndex;
      gameObject.name = "GameCell_" + itsCellIndex.ToString("D2");

      itsHost = theHost;
      
      itsSpriteProvider = theSpriteProvider;
      itsBackSprite     = itsSpriteProvider.GetCardBack();
   }

   public void PlaceCard(int theSuit, int theNumber) {
      itsSuit   = theSuit;
      itsNumber = theNumber;
      itsRenderer.sprite = itsBackSprite;
      itsFaceSprite = itsSpriteProvider.GetCardFace(itsSuit, itsNumber);
      itsReceiver.itsTargetType = MouseClickReceiver.enumListenedMouseEvents.TYPE_LMC;
      itsStatus = enumCellStatus.CLOSE;
   }

   public void RemoveCard() {
      itsSuit   = -1;
      itsNumber = -1;
      itsRenderer.sprite = null;
      itsFaceSprite = null;
      itsReceiver.itsTargetType = MouseClickReceiver.enumListenedMouseEvents.TYPE_NON;
      itsStatus = enumCellStatus.VAC;
   }
   
   /// <summary>
   /// Only a closed card reacts. The host is told before the sprite swap, so the host's record of
   /// this opening is already updated when the face appears.
   /// </summary>
   public void MouseClick(int theButton) {
      if (itsStatus == enumCellStatus.CLOSE) {
         AudioClipPlayer.PlayCard();
         itsHost.CellOpen(itsCellIndex);
         itsRenderer.sprite = itsFaceSprite;
         itsReceiver.itsTargetType = MouseClickReceiver.enumListenedMouseEvents.TYPE_NON;
         itsStatus = enumCellStatus.OPEN;
      }
   }
   
   /// <summary>
   /// Shows the face without the sound or the host notification; the end sequence uses this to
   /// reveal the remaining cards.
   /// </summary>
   public void OpenCard() {
      if (itsStatus == enumCellStatus.CLOSE) {
         itsRenderer.sprite = itsFaceSprite;
         itsReceiver.itsTargetType = MouseClickReceiver.enumListenedMouseEvents.TYPE_NON;
         itsStatus = enumCellStatus.OPEN;
      }
   }

   public void CloseCard() {
      if (itsStatus == enumCellStatus.OPEN) {
         itsRenderer.sprite = itsBackSprite;
         itsReceiver.itsTargetType = MouseClickReceiver.enumListenedMouseEvents.TYPE_LMC;
         itsStatus = enumCellStatus.CLOSE;
      }
   }

   /// <summary>
   /// Reached through the provider's broadcast; a vacant slot only refreshes its stored back sprite
   /// and keeps an empty renderer.
   /// </summary>
   public void CardTextureChanged() {
      itsBackSprite = itsSpriteProvider.GetCardBack();
      if (itsStatus != enumCellStatus.VAC) {
         itsFaceSprite = itsSpriteProvider.GetCardFace(itsSuit, itsNumber);
         itsRenderer.sprite = itsStatus == enumCellStatus.OPEN ? itsFaceSprite : itsBackSprite;
      }
   }
}
