/*
 * Letterboxes each registered camera. When ScreenManager reports a new aspect scale, every
 * instance shrinks its viewport to the design ratio, centred, and then maps its own base rect
 * inside that area so split-screen layouts keep their proportions. ChangeRect replaces the base
 * rect and reapplies the last scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenManagerCamera : MonoBehaviour
{
    /// <summary>
    /// Every awake instance; each one leaves it when it is destroyed.
    /// </summary>
    static List<ScreenManagerCamera>	itsInstances = new List<ScreenManagerCamera> ();

    Camera	itsCamera;
    Rect	itsCameraRect;
    /// <summary>
    /// Viewport set in the editor or through ChangeRect, in normalized screen units; it is restored
    /// unchanged when the scale is 1.
    /// </summary>
    Rect	itsBaseRect;
    float	itsAspectScale;

    void Awake ()
    {
        itsInstances.Add (this);	// Awakeで登録しないと、Startの実行タイミングが不定になるので、Awakeに変更
        itsCamera = GetComponent <Camera> ();
        itsCameraRect = itsCamera.rect;
        itsBaseRect = itsCameraRect;
    }

    void OnDestroy ()
    {
        itsInstances.Remove (this);
    }

    void Start ()
    {
        // Start runs after the Awake of objects loaded with it, so ScreenManager has already set
        // the scale here.
        itsAspectScale = ScreenManager.GetAspectScale ();
        ChangeAspect (itsAspectScale);
    }

    public void ChangeRect (Rect theValue)
    {
        itsBaseRect = theValue;
        ChangeAspect (itsAspectScale);
    }

    public static void ChangeAllAspect (float theScale)
    {
        if (0 < itsInstances.Count) {
            for (int aCount = 0; aCount < itsInstances.Count; aCount++) {
                itsInstances [aCount].ChangeAspect (theScale);
            }
        }
    }

    void ChangeAspect (float theScale)
    {
        itsAspectScale = theScale;
        //
        if (itsAspectScale == 1f) {
            itsCameraRect = itsBaseRect;
        } else {
            if (1f < itsAspectScale) {
                // 横長
                itsCameraRect.y = 0f;
                itsCameraRect.height = 1f;
                itsCameraRect.width = 1f / itsAspectScale;
                // For example, scale 1.25 gives width 0.8 and x 0.1, which leaves a 0.1 bar on
                // each side.
                itsCameraRect.x = (1f - itsCameraRect.width) / 2f;
            } else {
                // 縦長
                itsCameraRect.x = 0f;
                itsCameraRect.width = 1f;
                itsCameraRect.height = itsAspectScale;
                itsCameraRect.y = (1f - itsCameraRect.height) / 2f;
            }
            // 分割されたカメラ（複数個設定したカメラ）に対応
            if (itsBaseRect != new Rect (0f, 0f, 1f, 1f)) {
                // For example, a right-half base rect (0.5, 0, 0.5, 1) inside width 0.8 at x 0.1
                // lands at x 0.5 with width 0.4.
                itsCameraRect.x += itsBaseRect.x * itsCameraRect.width;
                itsCameraRect.y += itsBaseRect.y * itsCameraRect.height;
                itsCameraRect.width *= itsBaseRect.width;
                itsCameraRect.height *= itsBaseRect.height;
            }
        }
        //
        itsCamera.rect = itsCameraRect;
    }
}
