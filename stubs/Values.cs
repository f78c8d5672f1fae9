// A stand-in for the engine, not the engine: its value types, maths, random numbers and clock,
// with only the members that the game's scripts call.
namespace UnityEngine
{
   public struct Vector2
   {
      public float x, y;

      public Vector2(float theX, float theY) {
         x = theX;
         y = theY;
      }

      public static Vector2 zero => new Vector2(0f, 0f);

      public static implicit operator Vector2(Vector3 theVector) => new Vector2(theVector.x, theVector.y);
   }

   public struct Vector3
   {
      public float x, y, z;

      public Vector3(float theX, float theY, float theZ) {
         x = theX;
         y = theY;
         z = theZ;
      }

      public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);

      public static Vector3 operator +(Vector3 theA, Vector3 theB) => new Vector3(theA.x + theB.x, theA.y + theB.y, theA.z + theB.z);
      public static Vector3 operator -(Vector3 theA, Vector3 theB) => new Vector3(theA.x - theB.x, theA.y - theB.y, theA.z - theB.z);
      public static Vector3 operator *(Vector3 theA, float theScale) => new Vector3(theA.x * theScale, theA.y * theScale, theA.z * theScale);

      public static Vector3 Lerp(Vector3 theA, Vector3 theB, float theRate) {
         return(theA + (theB - theA) * Mathf.Clamp01(theRate));
      }
   }

   public struct Vector2Int
   {
      public int x, y;

      public Vector2Int(int theX, int theY) {
         x = theX;
         y = theY;
      }

      /// <summary>
      /// Any index but 0 gives y in this stub, whereas Unity's Vector2Int throws for an index other
      /// than 0 or 1.
      /// </summary>
      public int this[int theIndex] => theIndex == 0 ? x : y;

      public static bool operator ==(Vector2Int theA, Vector2Int theB) => theA.x == theB.x && theA.y == theB.y;
      public static bool operator !=(Vector2Int theA, Vector2Int theB) => !(theA == theB);
      public override bool Equals(object theOther) => theOther is Vector2Int theVector && this == theVector;
      public override int GetHashCode() => x * 65536 + y;
   }

   public struct Rect
   {
      public float x, y, width, height;

      public Rect(float theX, float theY, float theWidth, float theHeight) {
         x = theX;
         y = theY;
         width = theWidth;
         height = theHeight;
      }

      public bool Contains(Vector3 thePoint) {
         return(x <= thePoint.x && thePoint.x < x + width && y <= thePoint.y && thePoint.y < y + height);
      }

      public static bool operator ==(Rect theA, Rect theB) => theA.x == theB.x && theA.y == theB.y && theA.width == theB.width && theA.height == theB.height;
      public static bool operator !=(Rect theA, Rect theB) => !(theA == theB);
      public override bool Equals(object theOther) => theOther is Rect theRect && this == theRect;
      public override int GetHashCode() => (x, y, width, height).GetHashCode();
   }

   public struct Color
   {
      public float r, g, b, a;

      public Color(float theR, float theG, float theB, float theA) {
         r = theR;
         g = theG;
         b = theB;
         a = theA;
      }

      /// <summary>
      /// This stub prints "(1,1,1,1)" with at most two decimals, the form the tests match, whereas
      /// Unity's Color gives "RGBA(1.000, 1.000, 1.000, 1.000)".
      /// </summary>
      public override string ToString() => $"({r:0.##},{g:0.##},{b:0.##},{a:0.##})";
   }

   public struct Quaternion
   {
      public static Quaternion identity => new Quaternion();
   }

   public struct Resolution
   {
      public int width, height;
   }

   public static class Mathf
   {
      public static int Clamp(int theValue, int theMin, int theMax) => System.Math.Clamp(theValue, theMin, theMax);
      public static float Clamp01(float theValue) => System.Math.Clamp(theValue, 0f, 1f);
      public static float Pow(float theBase, float thePower) => (float)System.Math.Pow(theBase, thePower);
      public static float Log(float theValue, float theBase) => (float)System.Math.Log(theValue, theBase);
      public static int RoundToInt(float theValue) => (int)System.Math.Round(theValue);
   }

   public static class Random
   {
      private static System.Random itsRandom = new System.Random();

      public static void InitState(int theSeed) {
         itsRandom = new System.Random(theSeed);
      }

      /// <summary>
      /// The maximum is exclusive.
      /// </summary>
      public static int Range(int theMin, int theMax) {
         return(itsRandom.Next(theMin, theMax));
      }
   }

   public static class Time
   {
      public static float time { get; internal set; }
      /// <summary>
      /// A fixed 1/60 second in this stub, whereas Unity's deltaTime is the measured length of the
      /// last frame.
      /// </summary>
      public static float deltaTime => 1f / 60f;
   }
}
