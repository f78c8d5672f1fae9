using UnityEngine;
using UnityEngine.UI;

public class BannerAction : MonoBehaviour
{
   public TextAsset itsVersionText;
   public Text itsTextField;
   
   /// <summary>
   /// This function is called when the object becomes enabled and active.
   /// </summary>
   void OnEnable() {
      // Shows the version text whenever the banner is enabled.
      itsTextField.text = itsVersionText.text;
   }
}
