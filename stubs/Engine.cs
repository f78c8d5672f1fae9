// A stand-in for the engine, not the engine: the host's scene wake-up, fixed-step frame loop,
// coroutines, messages and destruction, written from what the game's scripts rely on.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
   /// <summary>
   /// The host's part that the start drives: Begin wakes the scene that it built, Frame runs one
   /// frame of 1/60 s, and Say writes the one line that stands for a sound, a cursor, a window
   /// change, a print or the quit.
   /// </summary>
   public static class Engine
   {
      internal class Routine
      {
         internal MonoBehaviour itsOwner;
         internal IEnumerator itsBody;
         internal int itsFrame;
         internal float itsResumeTime;
      }

      internal static List<GameObject> itsObjects = new List<GameObject>();
      internal static List<Object> itsDestroyList = new List<Object>();
      private static List<Routine> itsRoutines = new List<Routine>();
      private static Dictionary<(System.Type, string, bool), MethodInfo> itsMethods = new Dictionary<(System.Type, string, bool), MethodInfo>();
      internal static bool isRunning;
      internal static int itsFrameCount;

      public static bool isQuitting { get; internal set; }

      /// <summary>
      /// The scene's objects in the order they were made.
      /// </summary>
      public static IEnumerable<GameObject> Objects => itsObjects;

      /// <summary>
      /// Takes an original out of the scene: it stands for a prefab, and is never woken itself.
      /// </summary>
      public static void Prefab(GameObject theOriginal) {
         itsObjects.Remove(theOriginal);
      }

      /// <summary>
      /// Every Awake of the active objects first, then every OnEnable; Start comes with the first
      /// frame.
      /// </summary>
      public static void Begin() {
         List<MonoBehaviour> theBehaviours = ActiveBehaviours();
         isRunning = true;
         foreach (MonoBehaviour theBehaviour in theBehaviours) {
            theBehaviour.isAwake = true;
            Call(theBehaviour, "Awake", null, false);
         }
         foreach (MonoBehaviour theBehaviour in theBehaviours) {
            Call(theBehaviour, "OnEnable", null, false);
         }
      }

      public static void Frame() {
         ++itsFrameCount;
         Time.time = itsFrameCount / 60f;
         List<MonoBehaviour> theBehaviours = ActiveBehaviours();
         foreach (MonoBehaviour theBehaviour in theBehaviours) {
            if (!theBehaviour.isStarted && IsActive(theBehaviour)) {
               theBehaviour.isStarted = true;
               if (Call(theBehaviour, "Start", null, false) is IEnumerator theRoutine) {
                  theBehaviour.StartCoroutine(theRoutine);
               }
            }
         }
         foreach (MonoBehaviour theBehaviour in theBehaviours) {
            if (IsActive(theBehaviour)) {
               Call(theBehaviour, "Update", null, false);
            }
         }
         foreach (Routine theRoutine in itsRoutines.ToArray()) {
            if (itsRoutines.Contains(theRoutine) && IsDue(theRoutine)) {
               itsRoutines.Remove(theRoutine);
               Step(theRoutine);
            }
         }
         if (itsDestroyList.Count > 0) {
            foreach (GameObject theObject in itsDestroyList.OfType<GameObject>()) {
               theObject.transform.parent?.itsChildren.Remove(theObject.transform);
               Destroyed(theObject);
            }
            itsDestroyList.Clear();
            StopCoroutines();
         }
      }

      internal static void Say(string theLine) {
         System.Console.WriteLine(Time.time.ToString("0.00") + " " + theLine);
      }

      /// <summary>
      /// Wakes an object that has just become active in its hierarchy, and the active objects
      /// below it: Awake the first time, OnEnable each time.
      /// </summary>
      internal static void Activated(GameObject theObject) {
         if (theObject.activeInHierarchy) {
            foreach (MonoBehaviour theBehaviour in theObject.itsComponents.OfType<MonoBehaviour>().ToArray()) {
               if (!theBehaviour.isAwake) {
                  theBehaviour.isAwake = true;
                  Call(theBehaviour, "Awake", null, false);
               }
               if (theBehaviour.enabled) {
                  Call(theBehaviour, "OnEnable", null, false);
               }
            }
            foreach (Transform theChild in theObject.transform.itsChildren.ToArray()) {
               Activated(theChild.gameObject);
            }
         }
      }

      /// <summary>
      /// Copies an object with its components, their field values and its children.
      /// </summary>
      internal static GameObject CopyTree(GameObject theOriginal, Transform theParent) {
         GameObject theCopy = new GameObject(theOriginal.name) { tag = theOriginal.tag, itsActive = theOriginal.itsActive };
         theCopy.transform.parent = theParent;
         theCopy.transform.itsLocalPosition = theOriginal.transform.itsLocalPosition;
         foreach (Component theComponent in theOriginal.itsComponents.Skip(1)) {
            Component theComponentCopy = (Component)theComponent.Copy();
            theComponentCopy.gameObject = theCopy;
            if (theComponentCopy is MonoBehaviour theBehaviour) {
               theBehaviour.isAwake = false;
               theBehaviour.isStarted = false;
            }
            theCopy.itsComponents.Add(theComponentCopy);
         }
         foreach (Transform theChild in theOriginal.transform.itsChildren) {
            CopyTree(theChild.gameObject, theCopy.transform);
         }
         return(theCopy);
      }

      /// <summary>
      /// Runs a coroutine up to its next yield, and keeps it while its object is active.
      /// </summary>
      internal static void Step(Routine theRoutine) {
         if (theRoutine.itsBody.MoveNext() && IsActive(theRoutine.itsOwner)) {
            theRoutine.itsFrame = itsFrameCount;
            if (theRoutine.itsBody.Current is WaitForSeconds theWait) {
               theRoutine.itsResumeTime = Time.time + theWait.itsSeconds;
            }
            itsRoutines.Add(theRoutine);
         }
      }

      internal static void StopCoroutines() {
         itsRoutines.RemoveAll(theRoutine => !theRoutine.itsOwner || !theRoutine.itsOwner.gameObject.activeInHierarchy);
      }

      /// <summary>
      /// Calls a method of any visibility by name, with the value where it takes one.
      /// </summary>
      internal static object Call(object theTarget, string theMethodName, object theValue, bool hasValue) {
         var theKey = (theTarget.GetType(), theMethodName, hasValue);
         if (!itsMethods.TryGetValue(theKey, out MethodInfo theMethod)) {
            theMethod = theTarget.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
               .Where(theFound => theFound.Name == theMethodName && theFound.GetParameters().Length <= 1)
               .OrderBy(theFound => theFound.GetParameters().Length == (hasValue ? 1 : 0) ? 0 : 1).FirstOrDefault();
            itsMethods[theKey] = theMethod;
         }
         if (theMethod == null) {
            return(null);
         }
         return(theMethod.Invoke(theTarget, theMethod.GetParameters().Length == 1 ? new[] { theValue } : null));
      }

      private static List<MonoBehaviour> ActiveBehaviours() {
         return(itsObjects.Where(theObject => theObject.activeInHierarchy).SelectMany(theObject => theObject.itsComponents.OfType<MonoBehaviour>()).ToList());
      }

      private static bool IsActive(MonoBehaviour theBehaviour) {
         return(theBehaviour && theBehaviour.enabled && theBehaviour.gameObject.activeInHierarchy);
      }

      private static bool IsDue(Routine theRoutine) {
         if (theRoutine.itsFrame == itsFrameCount) {
            return(false);
         }
         switch (theRoutine.itsBody.Current) {
         case WaitForSeconds _:
            return(theRoutine.itsResumeTime <= Time.time + 0.0001f);
         case WaitWhile theWait:
            return(!theWait.itsCondition());
         default:
            return(theRoutine.itsFrame < itsFrameCount);
         }
      }

      /// <summary>
      /// OnDestroy of each behaviour that was woken, then the object and those below it are gone.
      /// </summary>
      private static void Destroyed(GameObject theObject) {
         foreach (MonoBehaviour theBehaviour in theObject.itsComponents.OfType<MonoBehaviour>().Where(theBehaviour => theBehaviour.isAwake)) {
            Call(theBehaviour, "OnDestroy", null, false);
         }
         theObject.isDestroyed = true;
         itsObjects.Remove(theObject);
         foreach (Transform theChild in theObject.transform.itsChildren) {
            Destroyed(theChild.gameObject);
         }
      }
   }
}
