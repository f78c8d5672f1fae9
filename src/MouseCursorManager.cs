/*
 * Switches the hardware cursor to one texture from a set chosen by index. On first use it picks
 * the Windows-player textures on that platform and the other set everywhere else. The texture
 * arrays and the hotspot array are indexed in parallel, so each needs an entry for every index
 * used.
 */
using UnityEngine;

public class MouseCursorManager : MonoBehaviour {
  //----------------------------------------------------------------

  public Texture2D[] itsCursorM;
  public Texture2D[] itsCursorW;
  public Vector2[] itsHotspot;

  //----------------------------------------------------------------
  private Texture2D[] itsCursor;
  private int itsCurrentCursor = -1;
  private int itsCursorCount;
  private readonly CursorMode itsCursorMode = CursorMode.Auto;
  //================================================================

  public void SetCursor(int theCursorIndex)
  {
    // The chosen set is built lazily on the first call, with its size taken from itsCursorM.
    if (itsCursorCount == 0) {
      itsCursorCount = itsCursorM.Length;
      itsCursor = new Texture2D[itsCursorCount];
      for (int inx = 0; inx < itsCursorCount; ++inx) {
        if (Application.platform == RuntimePlatform.WindowsPlayer) {
          itsCursor[inx] = itsCursorW[inx];
        } else {
          itsCursor[inx] = itsCursorM[inx];
        }
      }
    }

    // Repeating the current index does not call Cursor.SetCursor again.
    if (theCursorIndex != itsCurrentCursor) {
      itsCurrentCursor = theCursorIndex;
      Cursor.SetCursor(itsCursor[itsCurrentCursor], itsHotspot[itsCurrentCursor], itsCursorMode);
    }
  }
}

//----------------------------------------------------------------
