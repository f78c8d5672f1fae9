/*
 * Each frame while active, raycasts the 2D point under the mouse to find a MouseClickReceiver and
 * sends it enter, stay, exit, button and hold calls. The hovered receiver and the receiver of the
 * last press are tracked separately, so hold calls keep going to the pressed receiver after the
 * pointer leaves it. A press within 0.5 s of the previous press on the same receiver, with less
 * than 3 pixels of movement, is reported as the button number plus 10. Every change in the hovered
 * receiver's target type is passed to the cursor manager and to the type-change delegate.
 */
using UnityEngine;

public class MouseClickDispatcher : MonoBehaviour {
  //----------------------------------------------------------------

  public bool isStayMessageEnable;
  public bool isHoldMessageEnable;
  public MouseCursorManager itsMouseCursorManager;

  //----------------------------------------------------------------
  private int itsTargetType = -1;
  private System.Action<int> itsTypeChangeSignal;
  //================================================================

    /// itsCurrentReceiver is the collider the mouse pointer touches.
  private Camera itsCamera;
  private MouseClickReceiver itsCurrentReceiver;
  /// <summary>
  /// The initial press position lies off screen.
  /// </summary>
  private Vector3 itsMousePosition = new Vector3(-1f, -1f, 0f);
  private float itsMouseTime;

    /// mouse button tracking.
  private MouseClickReceiver itsHoldReceiver;
  private int itsHoldButton = -1;
  private bool itsStayFlag;
  private bool isActive = false;

  private readonly Rect itsUnitRect = new Rect(0f, 0f, 1f, 1f);
  private readonly Vector2 itsZeroVector  = Vector2.zero;

  //================================================================

  void Awake()
  { // Empty delegate call handler.
    // A no-op placeholder lets SetTargetType call the signal without a null check when no delegate
    // has been set.
    itsTypeChangeSignal = DummyDelegate;
  }

  void Start()
  {
    itsCamera = Camera.main;
  }

  void Update()
  {
    if (isActive) {
      // Check mouse pointer's view position's relation with mouse collider.
      // If the mouse pointer touches with a mouse collider, it would get a pointing position.

      RaycastHit2D theRaycastHit;
      MouseClickReceiver theMouseClickReceiver;
      Vector3 theMousePosition = Input.mousePosition;
      // The viewport test limits raycasts to pointer positions inside the camera view.
      if (itsUnitRect.Contains(itsCamera.ScreenToViewportPoint(theMousePosition))) {
        // A zero-direction ray returns the collider that contains the point.
        theRaycastHit = Physics2D.Raycast
          (itsCamera.ScreenToWorldPoint(Input.mousePosition), itsZeroVector);
        if (theRaycastHit.collider) {
          theMouseClickReceiver = theRaycastHit.collider.GetComponent<MouseClickReceiver>();
        } else {
          theMouseClickReceiver = null;
        }
      } else {
        theMouseClickReceiver = null;
      }

      // The following codes are just to manage which is the target MouseClickReceiver.
 
      if (theMouseClickReceiver) {
        if (itsCurrentReceiver) {
          // When the pointer moves to another receiver, the old one gets the exit call before the
          // new one gets the enter call. The stay flag is cleared so that the first press on the
          // new receiver cannot count as a double click.
          if (theMouseClickReceiver != itsCurrentReceiver) {
            itsCurrentReceiver.MouseOut();
            itsCurrentReceiver = theMouseClickReceiver;
            SetTargetType(itsCurrentReceiver.MouseIn());
            itsStayFlag = false;
          } else if (isStayMessageEnable) {
            itsCurrentReceiver.MouseOver();
          }
        } else {
          itsCurrentReceiver = theMouseClickReceiver;
          SetTargetType(itsCurrentReceiver.MouseIn());  itsStayFlag = false;
        }

        // Send Mouse Button message the object which has MouseClickReceiver.
        // Check mouse button press.

        int theMouseButton;
        // If both buttons go down in the same frame, the left one wins.
        if (Input.GetMouseButtonDown(0)) {
          theMouseButton = 0;
        } else if (Input.GetMouseButtonDown(1)) {
          theMouseButton = 1;
        } else {
          theMouseButton = -1;
        }

        if (0 <= theMouseButton) { // If button press detected
          float theMessageTime = Time.time;
          // Example: a press at 2.0 s followed by a left press at 2.3 s, 1 pixel away, sends 10.
          // Either button counts as the previous press, so left then right gives 11.
          if (theMessageTime < itsMouseTime + 0.5f && itsStayFlag) {
            if ((theMousePosition - itsMousePosition).magnitude < 3f) {
              theMouseButton += 10;
            }
          }

          theMouseClickReceiver.MouseButton(theMouseButton);
          itsMousePosition = theMousePosition;
          itsMouseTime = theMessageTime;
          itsStayFlag = true;
          // The stored hold button keeps the +10, so the modulo below recovers the physical button
          // for the held test.
          itsHoldButton = theMouseButton;
          itsHoldReceiver = theMouseClickReceiver;

        } else if (0 <= itsHoldButton) {  // If button is holded.
          if (Input.GetMouseButton(itsHoldButton % 10)) {
            if (isHoldMessageEnable) {
              itsHoldReceiver.MouseHold(itsHoldButton);
            }
          } else {
            itsHoldButton = -1;
            itsHoldReceiver = null;
          }
        }
        // The type is read again every frame, so a receiver that changes its itsTargetType updates
        // the cursor without re-entry.
        SetTargetType(itsCurrentReceiver.RefTargetType());

      } else {
        if (itsCurrentReceiver) {
          itsCurrentReceiver.MouseOut();
          SetTargetType(0);
          itsCurrentReceiver = null;
          itsStayFlag = false;
        }
        // Hold calls continue off all receivers until the button is released.
        if (0 <= itsHoldButton) {
          if (Input.GetMouseButton(itsHoldButton % 10)) {
            if (isHoldMessageEnable) {
              itsHoldReceiver.MouseHold(itsHoldButton);
            }
          } else {
            itsHoldButton = -1;
            itsHoldReceiver = null;
          }
        }
      }
    } else if (itsCurrentReceiver) {
      itsCurrentReceiver.MouseOut();
      SetTargetType(0);
      itsCurrentReceiver = null;
    }
  }

  /// <summary>
  /// Only changes are passed on; the cursor manager call is skipped when none is assigned.
  /// </summary>
  private void SetTargetType(int theType)
  {
    if (theType != itsTargetType) {
      itsTargetType = theType;
      itsMouseCursorManager?.SetCursor(itsTargetType);
      itsTypeChangeSignal(itsTargetType);
    }
  }

  private void DummyDelegate(int theType) { }

  public void SetTypeChangeDelegate(System.Action<int> theDelegate)
  {
    itsTypeChangeSignal = theDelegate;
  }

  public void SetActive(bool theValue)
  {
    isActive = theValue;
  }
}

//----------------------------------------------------------------
