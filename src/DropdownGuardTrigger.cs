/*
 * Each enable hands this object to the host guard, which stays shown until this object is
 * destroyed.
 */
using UnityEngine;

public class DropdownGuardTrigger : MonoBehaviour {

  public DropdownGuardAction itsHost;

  //================================================================

  void OnEnable()
  {
    itsHost.ActiveGuard(this);
  }
}

//----------------------------------------------------------------
