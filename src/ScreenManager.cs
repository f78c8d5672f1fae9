/*
 * Fits the game to a fixed design resolution. Awake works out the smallest whole-pixel step that
 * keeps the design ratio and computes the first aspect scale. Start then polls the Screen size
 * forever; when the size changes it recomputes the scale and pushes it to every
 * ScreenManagerCamera. The scale and sizes sit in static fields, so the static window commands and
 * queries read whatever the instance last wrote. Once a burst of size changes has settled, a
 * counter is bumped so that polling UI refreshes once per settled change.
 */
using UnityEngine;
using System.Collections;

public class ScreenManager : MonoBehaviour
{
    public Vector2Int	itsStandardSize;

    static float	itsAspectScale;
    static int		itsBaseWidth;
    static int		itsBaseHeight;
    /// <summary>
    /// Smallest width and height with the design ratio in whole pixels, and every fitted size is a
    /// multiple of these; with 1280×800 the common divisor is 160, giving 8×5.
    /// </summary>
    static int	itsUnitWidth;
    static int	itsUnitHeight;
    static int	itsCurrentWidth;
    static int	itsCurrentHeight;
    /// <summary>
    /// Counts settled size changes, not each detected change, so readers compare it with the last
    /// value they saw.
    /// </summary>
    static int	itsCheckCount;

    Camera	itsCamera;
    float	itsCurrentAspect;
    float	itsBaseAspect;

    void Awake ()
    {
		itsCamera = GetComponent <Camera> ();
        itsBaseWidth = itsStandardSize.x;
        itsBaseHeight = itsStandardSize.y;
        // The 90 factor also appears in the current aspect and cancels out in the scale, so only
        // the width-to-height ratio matters.
        itsBaseAspect = 90f * itsBaseWidth / itsBaseHeight;
        // pixel unit of window
        int aGCM = GCM (itsBaseHeight, itsBaseWidth);
        itsUnitWidth = itsBaseWidth / aGCM;
        itsUnitHeight = itsBaseHeight / aGCM;
        itsCurrentWidth = itsStandardSize.x;
        itsCurrentHeight = itsStandardSize.y;
        SetupAspect ();
    }

    IEnumerator Start ()
    {
        float	aCheckInterval = 0.1f;
        float	aCheckTime = float.PositiveInfinity;
        //
        if (Camera.main.depth <= itsCamera.depth) {
            // Keeps this camera one depth below the main camera so it draws first.
            itsCamera.depth = Camera.main.depth - 1f;
            if (Application.isEditor) {
                print ("ScreenManager: Depth adjusted.");
            }
        }
        // Androidの場合、起動時のサイズを見て最小幅に近い場合は、画面サイズに合わせてリサイズ
        if (Screen.width < itsBaseWidth / 2 || Screen.height < itsBaseHeight / 2) {
            ResetWindow ();
        }

        while (true) {
            if (itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height) {
                itsCurrentWidth = Screen.width;
                itsCurrentHeight = Screen.height;
                SetupAspect ();
                ScreenManagerCamera.ChangeAllAspect (itsAspectScale);
                // サイズ変更チェック（ウインドウサイズを調整可能な場合に有効）
                // サイズ変更検出時は、直近で他のサイズ変更が行われた可能性があるため、チェック間隔を短くして、時間経過でチェックを終了する
                aCheckInterval = 0.05f;
                aCheckTime = Time.time + 0.5f;	// チェック継続時間
            } else if (aCheckTime < Time.time) {
                // Reached once per burst, because aCheckTime is set back to infinity just below.
                itsCheckCount++;
                // サイズ変更検出後に一定時間が経過したら、チェック間隔を長くして、元の間隔に戻す
                aCheckInterval = 0.1f;
                aCheckTime = float.PositiveInfinity;
            }
            yield return new WaitForSeconds (aCheckInterval);
        }
    }

    void SetupAspect ()
    {
        itsCurrentAspect = 90f * itsCurrentWidth / itsCurrentHeight;
        // Above 1 the window is wider than the design ratio and below 1 it is narrower; for
        // example, 1000×800 against 1280×800 gives 1.25 / 1.6 = 0.78125.
        itsAspectScale = itsCurrentAspect / itsBaseAspect;
        //
        if (itsAspectScale == 1f) {
            // Canvasの動作を最小限にするため、比率に変更がなければ、無効化する
            if (itsCamera) {
                itsCamera.enabled = false;
            }
        } else {
            if (itsCamera) {
                itsCamera.enabled = true;
            }
        }
    }

    //============================================================
    public static int RefCheckCount ()
    {
        return itsCheckCount;
    }

    public static float GetAspectScale ()
    {
        return itsAspectScale;
    }

    public static Vector2Int GetCurrentSize ()
    {
        return new Vector2Int (itsCurrentWidth, itsCurrentHeight);
    }

    //------------------------------------------------------------
    public static bool RefFullScreen ()
    {
        return Screen.fullScreen;
    }

    public static void FullScreenWindow (int theFitScale = 0)
    {
        switch (theFitScale) {
        case 0:
            // Default Size
            Screen.SetResolution (itsBaseWidth, itsBaseHeight, true);
            break;
        case -1:
            // Native Size
            var aRes = Screen.currentResolution;
            Screen.SetResolution (aRes.width, aRes.height, true);	// Lastがfalseの場合でも動作を統一するため、trueにする
            break;
        default:
            // Scale Size
            int aWidth = Screen.currentResolution.width;
            int aHeight = Screen.currentResolution.height;
            int aTimes;
            // Compares the display ratio with the design ratio to pick the limiting axis; with a
            // 1920×1080 display, a 1280×800 design and theFitScale 2, 1.778 / 1.6 is above 1, so
            // height decides: 1080 / 5 = 216 steps, already a multiple of 2, giving 1728×1080.
            if (1f < 1f * aWidth / aHeight / (1f * itsBaseWidth / itsBaseHeight)) {
                // Integer division followed by multiplication rounds the step count down to a
                // multiple of theFitScale.
                aTimes = aHeight / itsUnitHeight / theFitScale * theFitScale;
            } else {
                aTimes = aWidth / itsUnitWidth / theFitScale * theFitScale;
            }
            Screen.SetResolution (itsUnitWidth * aTimes, itsUnitHeight * aTimes, true);
            break;
        }
    }

    //------------------------------------------------------------
    public static void ResizeWindow (Vector2Int theValue)
    {
        Screen.SetResolution (theValue.x, theValue.y, false);
    }

    public static void ResetWindow ()
    {
        Screen.SetResolution (itsBaseWidth, itsBaseHeight, false);
    }

    // theFitScaleの倍数に調整
    // theFitScale = 1…比率に合わせて調整
    // theFitScale > 1…theFitScaleの倍数に調整して、比率に合わせて調整
    public static void FitWindow (int theFitScale = 1)
    {
        if (itsAspectScale != 1f || 1 < theFitScale) {
            // The limiting axis sets the step count: height when wider than the design, width
            // otherwise; with 1000×800 on 8×5 units and scale 0.78125, 1000 / 8 = 125 steps,
            // giving 1000×625.
            int aScale = 1f < itsAspectScale ? itsCurrentHeight / itsUnitHeight : itsCurrentWidth / itsUnitWidth;
            aScale = aScale / theFitScale * theFitScale;
            // Keeps the current full-screen state instead of forcing windowed mode.
            Screen.SetResolution (itsUnitWidth * aScale, itsUnitHeight * aScale, Screen.fullScreen);
        }
    }

    // 比率とfitScale倍数状態で、調整の必要なしの場合はtrue
    public static bool GetFitState (int theFitScale)
    {
        bool	aState = true;
        // Any ratio mismatch needs fitting; with a matching ratio and theFitScale above 1, both
        // sides must also be multiples of theFitScale.
        if (itsAspectScale != 1f) {
            aState = false;
        } else if (1 < theFitScale) {
            if (0 < itsCurrentWidth % theFitScale || 0 < itsCurrentHeight % theFitScale) {
                aState = false;
            }
        }
        //
        return aState;
    }

    //------------------------------------------------------------
    static int GCM (int theValue1, int theValue2)	// ユークリッドの互除法で最大公約数を求める
    {
        int aGCM = 0;	// 最大公約数
        //
        if (theValue2 < theValue1) {
            int aWork = theValue1;
            theValue1 = theValue2;
            theValue2 = aWork;
        }
        // For example, GCM(800, 1280): 1280 % 800 = 480, then 800 % 480 = 320, then 480 % 320 =
        // 160, and 320 % 160 = 0 returns 160.
        int aResidue = theValue2 % theValue1;	// 剰余
        if (0 < aResidue) {
            aGCM = GCM (aResidue, theValue1);	// 剰余が0以外なら再帰して正数の最大公約数を求める
        } else {
            aGCM = theValue1;	// 剰余=0 → theValue1が正数の最大公約数
        }
        //
        return aGCM;
    }
}
