// A stand-in for the engine, not the engine: window, camera, 2D physics, mouse, prefs, art and
// sound, headless. Sound, cursor and window changes and the quit each write one line.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
   public enum RuntimePlatform { LinuxPlayer, WindowsPlayer }

   public enum CursorMode { Auto }

   public static class Application
   {
      /// <summary>
      /// This is a built player, not the editor.
      /// </summary>
      public static bool isEditor => false;
      public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

      public static void Quit() {
         Engine.Say("quit");
         Engine.isQuitting = true;
      }
   }

   /// <summary>
   /// Kept as lines of key=value in a plain text file in the working folder.
   /// </summary>
   public static class PlayerPrefs
   {
      private const string itsFileName = "PlayerPrefs.txt";
      private static Dictionary<string, int> itsValues;

      public static int GetInt(string theKey, int theDefault) {
         Load();
         return(itsValues.TryGetValue(theKey, out int theValue) ? theValue : theDefault);
      }

      public static void SetInt(string theKey, int theValue) {
         Load();
         itsValues[theKey] = theValue;
         File.WriteAllLines(itsFileName, itsValues.Select(theEntry => theEntry.Key + "=" + theEntry.Value));
      }

      private static void Load() {
         if (itsValues == null) {
            itsValues = File.Exists(itsFileName)
               ? File.ReadAllLines(itsFileName).Select(theLine => theLine.Split('=')).ToDictionary(theEntry => theEntry[0], theEntry => int.Parse(theEntry[1]))
               : new Dictionary<string, int>();
         }
      }
   }

   /// <summary>
   /// The window, on a monitor of 1920 x 1080.
   /// </summary>
   public static class Screen
   {
      public static int width { get; private set; }
      public static int height { get; private set; }
      public static bool fullScreen { get; private set; }
      public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

      public static void SetResolution(int theWidth, int theHeight, bool theFullScreen) {
         width = theWidth;
         height = theHeight;
         fullScreen = theFullScreen;
         Engine.Say("window " + theWidth + "x" + theHeight + (theFullScreen ? " full screen" : " windowed"));
      }
   }

   /// <summary>
   /// An orthographic camera that looks at the part of the window that its rect gives.
   /// </summary>
   public class Camera : Behaviour
   {
      public float depth;
      public Rect  rect = new Rect(0f, 0f, 1f, 1f);
      public float orthographicSize = 5f;

      public static Camera main => Engine.itsObjects.Where(theObject => theObject.tag == "MainCamera" && theObject.activeInHierarchy)
         .Select(theObject => theObject.GetComponent<Camera>()).FirstOrDefault(theCamera => theCamera);

      private float HalfWidth => orthographicSize * rect.width * Screen.width / (rect.height * Screen.height);

      public Vector3 ScreenToViewportPoint(Vector3 thePoint) {
         return(new Vector3((thePoint.x / Screen.width - rect.x) / rect.width, (thePoint.y / Screen.height - rect.y) / rect.height, 0f));
      }

      public Vector3 ScreenToWorldPoint(Vector3 thePoint) {
         Vector3 theViewport = ScreenToViewportPoint(thePoint);
         return(transform.position + new Vector3((theViewport.x * 2f - 1f) * HalfWidth, (theViewport.y * 2f - 1f) * orthographicSize, thePoint.z));
      }

      /// <summary>
      /// For the start, which shows where each object stands in the window.
      /// </summary>
      public Vector3 WorldToScreenPoint(Vector3 thePoint) {
         Vector3 theOffset = thePoint - transform.position;
         float theViewportX = (theOffset.x / HalfWidth + 1f) / 2f;
         float theViewportY = (theOffset.y / orthographicSize + 1f) / 2f;
         return(new Vector3((rect.x + theViewportX * rect.width) * Screen.width, (rect.y + theViewportY * rect.height) * Screen.height, theOffset.z));
      }
   }

   public class Collider2D : Behaviour
   {
   }

   public class BoxCollider2D : Collider2D
   {
      public Vector2 size = new Vector2(1f, 1f);
      public Vector2 offset;

      internal bool Contains(Vector2 thePoint) {
         Vector3 theCentre = transform.position;
         return(System.Math.Abs(thePoint.x - theCentre.x - offset.x) <= size.x / 2f && System.Math.Abs(thePoint.y - theCentre.y - offset.y) <= size.y / 2f);
      }
   }

   public struct RaycastHit2D
   {
      public Collider2D collider;
   }

   public static class Physics2D
   {
      /// <summary>
      /// A point cast: the enabled box of an active object that holds the point, the nearest to the
      /// camera (lowest z) where several do.
      /// </summary>
      public static RaycastHit2D Raycast(Vector2 thePoint, Vector2 theDirection) {
         return(new RaycastHit2D {
            collider = Engine.itsObjects.Where(theObject => theObject.activeInHierarchy)
               .SelectMany(theObject => theObject.itsComponents.OfType<BoxCollider2D>())
               .Where(theBox => theBox.enabled && theBox.Contains(thePoint))
               .OrderBy(theBox => theBox.transform.position.z).FirstOrDefault()
         });
      }
   }

   public static class Input
   {
      private static bool[] itsHeld = new bool[3];
      private static int[] itsPressFrame = { -1, -1, -1 };

      /// <summary>
      /// Window pixels from the bottom left; the start sets it.
      /// </summary>
      public static Vector3 mousePosition { get; set; }

      public static bool GetMouseButton(int theButton) => itsHeld[theButton];
      public static bool GetMouseButtonDown(int theButton) => itsPressFrame[theButton] == Engine.itsFrameCount;

      /// <summary>
      /// For the start: a press counts as down in the next frame only.
      /// </summary>
      public static void SetMouseButton(int theButton, bool isHeld) {
         if (isHeld && !itsHeld[theButton]) {
            itsPressFrame[theButton] = Engine.itsFrameCount + 1;
         }
         itsHeld[theButton] = isHeld;
      }
   }

   public static class Cursor
   {
      /// <summary>
      /// For the start, which shows it.
      /// </summary>
      public static Texture2D current { get; private set; }

      public static void SetCursor(Texture2D theTexture, Vector2 theHotspot, CursorMode theMode) {
         current = theTexture;
         Engine.Say("cursor " + theTexture.name);
      }
   }

   public class Texture2D : Object
   {
      public Texture2D(int theWidth, int theHeight) {
      }
   }

   /// <summary>
   /// A sprite is named after its texture and the corner of its rect.
   /// </summary>
   public class Sprite : Object
   {
      public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit) {
         return(new Sprite { name = theTexture.name + "@" + theRect.x + "," + theRect.y });
      }
   }

   public class SpriteRenderer : Component
   {
      public Sprite  sprite;
      public Vector2 size;
   }

   public class TextAsset : Object
   {
      public string text { get; }

      public TextAsset(string theText) {
         text = theText;
      }
   }

   public class AudioClip : Object
   {
   }

   public class AudioSource : Behaviour
   {
      public AudioClip clip;
      public float     volume = 1f;

      public void PlayOneShot(AudioClip theClip, float theVolume) {
         Engine.Say("sound " + theClip.name);
      }

      public void Play() {
         Engine.Say("sound " + clip.name + " looping");
      }

      public void Stop() {
         Engine.Say("sound " + clip.name + " stopped");
      }
   }

   public static class AudioListener
   {
      public static float volume = 1f;
   }
}
