using UnityEngine;

public class BackDropManager : MonoBehaviour
{
   public CardSpriteProvider   itsSpriteProvider;
   private SpriteRenderer      itsRenderer;

   /// <summary>
   /// Start is called just before any of the Update methods is called the first time.
   /// </summary>
   void Start() {
      itsRenderer = GetComponent<SpriteRenderer>();
      itsRenderer.sprite = itsSpriteProvider.GetBackdrop();
      // The size is in world units at 100 pixels per unit, giving an 8.96 by 6.4 area.
      itsRenderer.size   = new Vector2(896.0f / 100, 640.0f / 100);
   }
}
