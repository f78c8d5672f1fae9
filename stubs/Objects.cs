// A stand-in for the engine, not the engine: the scene's objects and components, written from
// what the game's scripts call, so that they run here headless.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
   public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

   public class Object
   {
      private string itsName;
      internal bool  isDestroyed;

      public virtual string name { get => itsName; set => itsName = value; }

      internal virtual bool IsAlive() {
         return(!isDestroyed);
      }

      internal Object Copy() {
         return((Object)MemberwiseClone());
      }

      /// <summary>
      /// A destroyed object compares equal to null and tests false, as the game's code expects.
      /// </summary>
      public static implicit operator bool(Object theObject) => theObject is not null && theObject.IsAlive();
      public static bool operator ==(Object theObject1, Object theObject2) => ReferenceEquals(theObject1 ? theObject1 : null, theObject2 ? theObject2 : null);
      public static bool operator !=(Object theObject1, Object theObject2) => !(theObject1 == theObject2);
      public override bool Equals(object theOther) => theOther is Object theObject && this == theObject;
      public override int GetHashCode() => base.GetHashCode();

      /// <summary>
      /// Rotation is ignored in this stub and only the position is set, whereas Unity's Instantiate
      /// applies the given rotation to the copy.
      /// </summary>
      public static GameObject Instantiate(GameObject theOriginal, Vector3 thePosition, Quaternion theRotation) {
         GameObject theCopy = Engine.CopyTree(theOriginal, null);
         theCopy.transform.position = thePosition;
         Engine.Activated(theCopy);
         return(theCopy);
      }

      /// <summary>
      /// Takes effect at the end of the frame.
      /// </summary>
      public static void Destroy(Object theObject) {
         Engine.itsDestroyList.Add(theObject);
      }
   }

   public class GameObject : Object
   {
      internal List<Component> itsComponents = new List<Component>();
      internal bool itsActive = true;
      public string tag = "Untagged";
      public Transform transform { get; }

      public GameObject(string theName) {
         name = theName;
         transform = new Transform { gameObject = this };
         itsComponents.Add(transform);
         Engine.itsObjects.Add(this);
      }

      public bool activeInHierarchy => itsActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

      /// <summary>
      /// This stub only attaches the new component and calls none of its methods, whereas Unity
      /// runs Awake on it at once when the object is active.
      /// </summary>
      public T AddComponent<T>() where T : Component, new() {
         T theComponent = new T { gameObject = this };
         itsComponents.Add(theComponent);
         return(theComponent);
      }

      public T GetComponent<T>() where T : Component {
         foreach (Component theComponent in itsComponents) {
            if (theComponent is T theFound) {
               return(theFound);
            }
         }
         return(null);
      }

      public void SetActive(bool theValue) {
         bool theWasActive = activeInHierarchy;
         itsActive = theValue;
         if (Engine.isRunning && theWasActive != activeInHierarchy) {
            if (theValue) {
               Engine.Activated(this);
            }
            else {
               Engine.StopCoroutines();
            }
         }
      }

      /// <summary>
      /// Calls the named method on every component, with the value where it takes one.
      /// </summary>
      internal void Send(string theMethodName, object theValue, bool hasValue) {
         foreach (Component theComponent in itsComponents.ToArray()) {
            Engine.Call(theComponent, theMethodName, theValue, hasValue);
         }
      }
   }

   public class Component : Object
   {
      public GameObject gameObject { get; internal set; }
      public Transform transform => gameObject.transform;
      public override string name { get => gameObject.name; set => gameObject.name = value; }

      internal override bool IsAlive() {
         return(gameObject.IsAlive());
      }

      public T GetComponent<T>() where T : Component {
         return(gameObject.GetComponent<T>());
      }

      /// <summary>
      /// The options are ignored here, so RequireReceiver and DontRequireReceiver act alike,
      /// whereas Unity reports an error under RequireReceiver when no component takes the message.
      /// </summary>
      public void SendMessage(string theMethodName, SendMessageOptions theOptions) {
         gameObject.Send(theMethodName, null, false);
      }

      public void SendMessage(string theMethodName, object theValue, SendMessageOptions theOptions) {
         gameObject.Send(theMethodName, theValue, true);
      }

      /// <summary>
      /// Reaches this object and every active object below it.
      /// </summary>
      public void BroadcastMessage(string theMethodName, SendMessageOptions theOptions) {
         SendMessage(theMethodName, theOptions);
         foreach (Transform theChild in transform.itsChildren.ToArray()) {
            if (theChild.gameObject.activeInHierarchy) {
               theChild.BroadcastMessage(theMethodName, theOptions);
            }
         }
      }
   }

   public class Behaviour : Component
   {
      public bool enabled = true;
   }

   public class MonoBehaviour : Behaviour
   {
      internal bool isAwake;
      internal bool isStarted;

      public static void print(object theMessage) {
         Engine.Say(theMessage.ToString());
      }

      /// <summary>
      /// Runs the coroutine at once up to its first yield.
      /// </summary>
      public void StartCoroutine(IEnumerator theRoutine) {
         Engine.Step(new Engine.Routine { itsOwner = this, itsBody = theRoutine });
      }

      public void StartCoroutine(string theMethodName) {
         StartCoroutine((IEnumerator)Engine.Call(this, theMethodName, null, false));
      }

      public void StartCoroutine(string theMethodName, object theValue) {
         StartCoroutine((IEnumerator)Engine.Call(this, theMethodName, theValue, true));
      }
   }

   /// <summary>
   /// Only a position: the world position is the parent's plus the local one.
   /// </summary>
   public class Transform : Component
   {
      internal Vector3 itsLocalPosition;
      internal List<Transform> itsChildren = new List<Transform>();
      private Transform itsParent;

      public Vector3 position {
         get => itsParent is null ? itsLocalPosition : itsParent.position + itsLocalPosition;
         set => itsLocalPosition = itsParent is null ? value : value - itsParent.position;
      }

      /// <summary>
      /// Setting the parent keeps the world position.
      /// </summary>
      public Transform parent {
         get => itsParent;
         set {
            Vector3 thePosition = position;
            itsParent?.itsChildren.Remove(this);
            itsParent = value;
            itsParent?.itsChildren.Add(this);
            position = thePosition;
         }
      }

      /// <summary>
      /// Only a direct child's exact name matches in this stub, whereas Unity's Transform.Find also
      /// takes a path such as "a/b" to reach deeper children.
      /// </summary>
      public Transform Find(string theName) {
         return(itsChildren.Find(theChild => theChild.name == theName));
      }
   }

   public class WaitForSeconds
   {
      internal float itsSeconds;

      public WaitForSeconds(float theSeconds) {
         itsSeconds = theSeconds;
      }
   }

   public class WaitWhile
   {
      internal System.Func<bool> itsCondition;

      public WaitWhile(System.Func<bool> theCondition) {
         itsCondition = theCondition;
      }
   }
}
