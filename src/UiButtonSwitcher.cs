/*
 * Keeps a Button's interactable state and a MouseClickReceiver's target type in step, choosing
 * itsOnCursor or itsOffCursor. Setup runs lazily, so SetInteractable also works when it is called
 * before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonSwitcher : MonoBehaviour
{
    public int	itsOnCursor;
    public int	itsOffCursor;

    Button			itsButton;
    MouseClickReceiver	itsMouseClickReceiver;

    void Awake ()
    {
        if (! itsButton) {
            Setup ();
            if (itsMouseClickReceiver) {
                // Mirrors the button's starting state into the receiver; this is skipped when
                // SetInteractable already ran and set up the references.
                itsMouseClickReceiver.itsTargetType = itsButton.interactable ? itsOnCursor : itsOffCursor;
            }
        }
    }

    //============================================================
    public void SetInteractable (bool theValue)
    {
        if (! itsButton) {
            Setup ();
        }
        itsButton.interactable = theValue;
        if (itsMouseClickReceiver) {
            itsMouseClickReceiver.itsTargetType = theValue ? itsOnCursor : itsOffCursor;
        }
    }

    //============================================================
    public void Setup ()
    {
        itsButton = GetComponent <Button> ();
        itsMouseClickReceiver = GetComponent <MouseClickReceiver> ();
    }
}
