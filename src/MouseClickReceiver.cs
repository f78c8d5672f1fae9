/*
 * Acts as the per-collider endpoint for MouseClickDispatcher. It forwards clicks, hover,
 * enter/exit and hold either to delegates given to SetDelegate or, until then, as SendMessage
 * calls to components on the same GameObject. Its itsTargetType is handed back to the dispatcher
 * as the cursor type. Left presses, as 0 or 10, always pass. Other buttons pass only when
 * isRightClickEnable is set.
 */
using UnityEngine;

public class MouseClickReceiver : MonoBehaviour {

  //----------------------------------------------------------------

  public bool isEnterMessageEnable;
  public bool isStayMessageEnable;
  public bool isRightClickEnable;
  public bool isHoldMessageEnable;
  public int itsTargetType;

  //----------------------------------------------------------------

  private System.Action<int> itsMouseClickSignal;
  private System.Action itsMouseStaySignal;
  private System.Action<bool> itsMouseEnterSignal;
  private System.Action<int> itsMouseHoldSignal;

  private bool isUseDelegate;

  /// <summary>
  /// Values of itsTargetType, which the dispatcher also hands on as the cursor index.
  /// </summary>
  public static class enumListenedMouseEvents {
    public const int TYPE_NON = 0;  // nothing to click: cursor 0
    public const int TYPE_LMC = 1;  // listens for a left click: cursor 1
  }
  //================================================================

  //---------------------------------
  // function's parameter don't have to be all filled.
  //
  // sample:
  // void SetDelegate(System.Action<int>, System.Action, System.Action<bool>, System.Action<int>)

  public void SetDelegate (
    System.Action<int> theMouseClickSignal,
    System.Action theMouseStaySignal,
    System.Action<bool> theMouseEnterSignal,
    System.Action<int> theMouseHoldSignal)
  {

    // A missing click delegate becomes a no-op, so MouseButton can call it without a null check.
    if (theMouseClickSignal == null) {
      itsMouseClickSignal = DummyAction;
    } else {
      itsMouseClickSignal = theMouseClickSignal;
    }

    // For the other three, null turns the matching flag off instead, so the unset delegate is not
    // called while the flag stays off.
    if (theMouseStaySignal == null) {
      isStayMessageEnable = false;
    } else {
      itsMouseStaySignal = theMouseStaySignal;
    }

    if (theMouseEnterSignal == null) {
      isEnterMessageEnable = false;
    } else {
      itsMouseEnterSignal = theMouseEnterSignal;
    }

    if (theMouseHoldSignal == null) {
      isHoldMessageEnable = false;
    } else {
      itsMouseHoldSignal = theMouseHoldSignal;
    }

    // From here on SendMessage is not used, even for flags that were left on.
    isUseDelegate = true;
  }

  //----------------------------------------------------------------

  public void MouseButton(int theButton)
  {
    // 10 is a left double click; 1 and 11, and any other value, need isRightClickEnable.
    switch (theButton) {
    case 0:
    case 10:
      break;
    default:        // Other button can be separated by this case statement
      if (!isRightClickEnable) {
        return;
      }
      break;
    }
    if (isUseDelegate) {
      itsMouseClickSignal(theButton);
    } else {
      // DontRequireReceiver means nothing is reported when no component on the object has a method
      // with that name.
      SendMessage("MouseClick", theButton, SendMessageOptions.DontRequireReceiver);
    }
  }

  public int MouseOver()
  {
    if (isStayMessageEnable) {
      if (isUseDelegate) {
        itsMouseStaySignal();
      } else {
        SendMessage("MouseStay", SendMessageOptions.DontRequireReceiver);
      }
    }
    return itsTargetType;
  }

  /// <summary>
  /// The returned type becomes the dispatcher's cursor type on entry.
  /// </summary>
  public int MouseIn()
  {
    if (isEnterMessageEnable) {
      if (isUseDelegate) {
        itsMouseEnterSignal(true);
      } else {
        SendMessage("MouseEnter", SendMessageOptions.DontRequireReceiver);
      }
    }
    return itsTargetType;
  }

  /// <summary>
  /// Exit is sent under the same flag as enter, as the enter delegate with false.
  /// </summary>
  public void MouseOut()
  {
    if (isEnterMessageEnable) {
      if (isUseDelegate) {
        itsMouseEnterSignal(false);
      } else {
        SendMessage("MouseExit", SendMessageOptions.DontRequireReceiver);
      }
    }
  }

  /// <summary>
  /// theButton keeps the +10 when the hold began as a double click.
  /// </summary>
  public void MouseHold(int theButton)
  {
    if (isHoldMessageEnable) {
      if (isUseDelegate) {
        itsMouseHoldSignal(theButton);
      } else {
        SendMessage("MouseHold", theButton, SendMessageOptions.DontRequireReceiver);
      }
    }
  }

  public int RefTargetType()
  {
    return itsTargetType;
  }

  //----------------------------------------------------------------
  private void DummyAction(int theValue) { }
}

//----------------------------------------------------------------
