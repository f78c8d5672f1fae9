// A stand-in for the engine's UI, not the engine: the controls that the game's scripts use.
// Setting a value notifies the listeners only when the value changes.
using System.Collections.Generic;

namespace UnityEngine.Events
{
   public class UnityEvent
   {
      private System.Action itsListeners;

      public void AddListener(System.Action theListener) => itsListeners += theListener;
      public void Invoke() => itsListeners?.Invoke();
   }

   public class UnityEvent<T>
   {
      private System.Action<T> itsListeners;

      public void AddListener(System.Action<T> theListener) => itsListeners += theListener;
      public void Invoke(T theValue) => itsListeners?.Invoke(theValue);
   }
}

namespace UnityEngine.UI
{
   using UnityEngine.Events;

   public class Selectable : Behaviour
   {
      public bool interactable = true;
   }

   public struct SpriteState
   {
      public Sprite selectedSprite, highlightedSprite, pressedSprite, disabledSprite;
   }

   public class Button : Selectable
   {
      public UnityEvent  onClick = new UnityEvent();
      public SpriteState spriteState;
   }

   public class Dropdown : Selectable
   {
      public class OptionData
      {
         public string text;
      }

      public List<OptionData> options = new List<OptionData>();
      public UnityEvent<int> onValueChanged = new UnityEvent<int>();
      /// <summary>
      /// Copied and shown while the list is open; the copy is destroyed when it closes.
      /// </summary>
      public Transform template;
      private int itsValue;
      private GameObject itsList;

      /// <summary>
      /// Neither this setter nor SetValueWithoutNotify keeps the value within the options, whereas
      /// Unity's dropdown clamps it to the option indices.
      /// </summary>
      public int value {
         get => itsValue;
         set {
            if (value != itsValue) {
               itsValue = value;
               onValueChanged.Invoke(value);
            }
         }
      }

      public void SetValueWithoutNotify(int theValue) => itsValue = theValue;
      public void ClearOptions() => options.Clear();

      public void AddOptions(List<string> theOptions) {
         theOptions.ForEach(theText => options.Add(new OptionData { text = theText }));
      }

      public void Show() {
         if (!itsList) {
            itsList = Instantiate(template.gameObject, template.position, Quaternion.identity);
            itsList.SetActive(true);
         }
      }

      public void Hide() {
         Destroy(itsList);
      }
   }

   public class Slider : Selectable
   {
      public float minValue;
      public float maxValue = 1f;
      public UnityEvent<float> onValueChanged = new UnityEvent<float>();
      private float itsValue;

      public float value {
         get => itsValue;
         set {
            float theValue = System.Math.Clamp(value, minValue, maxValue);
            if (theValue != itsValue) {
               itsValue = theValue;
               onValueChanged.Invoke(theValue);
            }
         }
      }

      /// <summary>
      /// Stored as given in this stub, whereas Unity's slider clamps to minValue and maxValue here
      /// too, only without the event.
      /// </summary>
      public void SetValueWithoutNotify(float theValue) => itsValue = theValue;
   }

   public class Text : Behaviour
   {
      public string text = "";
   }

   public class Image : Behaviour
   {
      public Sprite sprite;
      public Color  color = new Color(1f, 1f, 1f, 1f);
   }
}
