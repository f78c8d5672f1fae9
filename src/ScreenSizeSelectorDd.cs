/*
 * Drives a window-size dropdown. Awake turns every option except the last into a width-height
 * pair, and the last option stands for full screen. Start polls ScreenManager's check counter and
 * resyncs the selection after each settled size change. A size that matches no entry is shown as
 * an extra starred option and may enable the fit button. Outside the editor, user choices become
 * ScreenManager window calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ScreenSizeSelectorDd : MonoBehaviour
{
    public Dropdown	itsWindowSizeDropdown;
    public Button	itsFitWindowButton;
    public int		itsFitScale = 1;		// = 1:比率に合わせて調整、> 1:比率に合わせて調整してfitScaleの倍数に調整
    public bool		isSelfAvail;

    int				itsDropdownSize;
    int				itsDropdownValue = -1;
    /// <summary>
    /// One entry per dropdown option except the last, in the same order, so an option index is also
    /// a table index.
    /// </summary>
    Vector2Int[]	itsWindowSizeTable;
    List <string>	itsWindowSizeText;

    bool	isUnknownSize;		// ドロップダウン設定が、ウインドウサイズと比率で無い場合はtrue
    bool	isOperationAvail;

    void Awake ()
    {
        char[]	aSeparator = new char [] {'×', 'x'};	// 文字は2種類の文字
        var		aOptions = itsWindowSizeDropdown.options;
        //
        itsDropdownSize = aOptions.Count;
        // Assumes at least one option, since the last option is always the full-screen entry.
        itsWindowSizeTable = new Vector2Int [itsDropdownSize - 1];
        itsWindowSizeText = new List <string> (itsDropdownSize);
        for (int aCount = 0; aCount < itsDropdownSize - 1; aCount++) {
            string	aSize = aOptions [aCount].text;
            string[]	aSizeText = aSize.Split (aSeparator);	// "1280×800"形式の文字列をサイズに変換する
            // Each text must be two integers split by × or x; for example, "1280×800" gives 1280
            // and 800, and any other text throws here.
            int			aWidth = int.Parse (aSizeText [0]);
            int			aHeight = int.Parse (aSizeText [1]);
            itsWindowSizeTable [aCount] = new Vector2Int (aWidth, aHeight);
            itsWindowSizeText.Add (aSize);
        }
        itsWindowSizeText.Add (aOptions [itsDropdownSize - 1].text);	// ※変更チェックの可能性がある文字列の捕捉

        //
        SetOperationAvail (isSelfAvail);
    }

    IEnumerator Start ()
    {
        // Starting at -1 forces one refresh on the first frame, because the counter starts at 0.
        int		aCheckCount = -1;

        while (true) {
            int	aWork = ScreenManager.RefCheckCount ();
            if (aCheckCount < aWork) {
                SetDropdown ();
                aCheckCount = aWork;
            }
            yield return null;
        }
    }

    public void SetOperationAvail (bool theValue)
    {
        isOperationAvail = theValue;
        itsWindowSizeDropdown.interactable = theValue;
        if (itsFitWindowButton) {
            itsFitWindowButton.interactable = theValue;
        }
    }

    void SetDropdown ()
    {
        Vector2Int	aSize = ScreenManager.GetCurrentSize ();
        int	aValue;

        if (ScreenManager.RefFullScreen ()) {
            aValue = itsDropdownSize - 1;	// fullScreen時は最終値
        } else {
            // One past the last original option points at the starred entry that is appended
            // below.
            aValue = itsDropdownSize;	// 想定していないサイズは、DropdownSize
            for (int aCount = 0; aCount < itsDropdownSize - 1; aCount++) {
                if (itsWindowSizeTable [aCount] == aSize) {
                    aValue = aCount;
                    break;
                }
            }
        }
        // サイズReset情報の表示非表示
        if (aValue < itsDropdownSize) {
            if (isUnknownSize) {
                itsWindowSizeDropdown.ClearOptions ();
                itsWindowSizeDropdown.AddOptions (itsWindowSizeText);
                isUnknownSize = false;
            }
            if (itsFitWindowButton) {
                itsFitWindowButton.interactable = false;
            }
        } else {
            // Rebuilds from the original texts every time, so at most one starred entry exists.
            itsWindowSizeDropdown.ClearOptions ();
            itsWindowSizeDropdown.AddOptions (itsWindowSizeText);
            itsWindowSizeDropdown.AddOptions (new List <string> () {aSize [0] + "×" + aSize [1] + "*"});
            isUnknownSize = true;
            if (itsFitWindowButton) {
                // Fit is offered only when the current size needs adjusting for the ratio or the
                // fit scale.
                itsFitWindowButton.interactable = !ScreenManager.GetFitState (itsFitScale);
            }
        }
        // Editorで、Null参照が発生するのを回避
        itsWindowSizeDropdown.SetValueWithoutNotify (aValue);
        itsDropdownValue = aValue;
    }

    public void ResizeWindow (int theIndex)
    {
        if (isOperationAvail && theIndex != itsDropdownValue) {
            // 変更行わなければ、前の値に戻す
            itsWindowSizeDropdown.SetValueWithoutNotify (itsDropdownValue);
            //
            if (Application.isEditor) {
                print ("Resize Window " + theIndex);
            } else {
                // The shown value stays on the old index until SetDropdown moves it after the new
                // size settles; choosing the starred entry matches neither branch and does
                // nothing.
                if (theIndex < itsDropdownSize - 1) {
                    ScreenManager.ResizeWindow (itsWindowSizeTable [theIndex]);
                } else if (theIndex == itsDropdownSize - 1) {
                    ScreenManager.FullScreenWindow (itsFitScale);
                }
            }
        }
    }

    public void FitWindow ()
    {
        if (isOperationAvail) {
            if (Application.isEditor) {
                print ("FitWindow");
            } else {
                ScreenManager.FitWindow (itsFitScale);
            }
        }
    }

    public void ResetWindow ()
    {
        if (isOperationAvail) {
            if (Application.isEditor) {
                print ("ResetWindow");
            } else {
                ScreenManager.ResetWindow ();
            }
        }
    }
}
