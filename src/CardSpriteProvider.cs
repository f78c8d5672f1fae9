/*
 * Cuts one card-sheet texture into sprites for card faces, two extra faces, the back, two holders,
 * 16 UI buttons and a backdrop, and hands them out through getters. The texture index is read from
 * PlayerPrefs in Awake. SetTextureIndex saves a new choice there after rebuilding every sprite. It
 * then broadcasts CardTextureChanged down the hierarchy so listeners can fetch the fresh sprites.
 */
using UnityEngine;

public class CardSpriteProvider : MonoBehaviour
{
   public Texture2D[] itsCardTextures;

   /// <summary>
   /// Rows 0 to 3 hold 13 faces each; row 4 holds the two sprites cut from the extra column.
   /// </summary>
   private Sprite[][] itsSuits;
   private Sprite     itsBack;
   private Sprite     itsHolderN;
   private Sprite     itsHolderR;
   private Sprite     itsBackdrop;
   private Sprite[]   itsUiButton = new Sprite[16];

   private int        itsTextureIndex;
   private const string itsPrefsKey = "UserPrefs_CardTextureIndex";
   
   void Awake() {
      itsSuits = new Sprite[5][];
      itsSuits[0] = new Sprite[13];
      itsSuits[1] = new Sprite[13];
      itsSuits[2] = new Sprite[13];
      itsSuits[3] = new Sprite[13];
      itsSuits[4] = new Sprite[2];
   
      // Falls back to the first texture when no choice has been stored.
      itsTextureIndex = PlayerPrefs.GetInt(itsPrefsKey, 0);

      MakeSprites(itsCardTextures[itsTextureIndex]);
   }
   
   void MakeSprites(Texture2D theBaseTexture) {
      Rect      theRect;
      Vector2   thePivot = new Vector2(0.5f, 0.5f);
      int       bix, suit, col, row, indx;
      
      for (suit = 0; suit < 4; ++suit) {
         for (bix = 0; bix < 13; ++bix) {
            // Suit rows step down from y 860 by 168 pixels and columns step right by 128 pixels;
            // suit 2, number 3 gives Rect(386, 524, 118, 162).
            theRect = new Rect(2 + bix * 128, 860 - suit * 168, 118, 162);
            itsSuits[suit][bix] = Sprite.Create(theBaseTexture, theRect, thePivot, 200);
         }
      }
      
      itsSuits[4][0] = Sprite.Create(theBaseTexture, new Rect(1666, 860, 118, 162), thePivot, 200);
      itsSuits[4][1] = Sprite.Create(theBaseTexture, new Rect(1666, 692, 118, 162), thePivot, 200);

      itsBack    = Sprite.Create(theBaseTexture, new Rect(1666, 356, 118, 162), thePivot, 200);
      itsHolderR = Sprite.Create(theBaseTexture, new Rect(1794, 860, 118, 162), thePivot, 200);
      itsHolderN = Sprite.Create(theBaseTexture, new Rect(1794, 692, 118, 162), thePivot, 200);
      
      for (col = 0; col < 4; ++col) {
         for (row = 0; row < 4; ++row) {
            indx = col * 4 + row;
            // The button index is col*4+row; col 1, row 2 gives index 6 at Rect(66, 66, 60, 60).
            theRect = new Rect(2 + col * 64, 194 - row * 64, 60, 60);
            itsUiButton[indx] = Sprite.Create(theBaseTexture, theRect, thePivot, 200);
         }
      }

      itsBackdrop = Sprite.Create(theBaseTexture, new Rect(1920, 0, 128, 128), thePivot, 100);
   }
   
   public void SetTextureIndex(int theValue) {
      // An index at or past the array length is ignored, which leaves the current sprites and the
      // saved choice unchanged.
      if (theValue < itsCardTextures.Length) {
         itsTextureIndex = theValue;
         MakeSprites(itsCardTextures[itsTextureIndex]);

         BroadcastMessage("CardTextureChanged", SendMessageOptions.DontRequireReceiver);
         PlayerPrefs.SetInt(itsPrefsKey, itsTextureIndex);
      }
   }
   
   public int RefTextureIndex() {
      return(itsTextureIndex);
   }
   
   /// <summary>
   /// theIndexS runs 0 to 4; theIndexN runs 0 to 12 for suits 0 to 3 and 0 to 1 for row 4.
   /// </summary>
   public Sprite GetCardFace(int theIndexS, int theIndexN) {
      return(itsSuits[theIndexS][theIndexN]);
   }

   public Sprite GetCardBack() {
      return(itsBack);
   }

   public Sprite GetHolderN() {
      return(itsHolderN);
   }

   public Sprite GetHolderR() {
      return(itsHolderR);
   }

   public Sprite[] GetUiButtonTable() {
      return(itsUiButton);
   }

   public Sprite GetBackdrop() {
      return(itsBackdrop);
   }
}
