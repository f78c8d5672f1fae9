/*
 * Shows this guard object while a DropdownGuardTrigger exists and hides it after the most recently
 * registered trigger is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropdownGuardAction : MonoBehaviour
{
  private DropdownGuardTrigger itsTrigger;
  private bool itsBusyFlag;

  //================================================================

  public void ActiveGuard(DropdownGuardTrigger theTrigger)
  {
    if (itsBusyFlag) {
      itsTrigger = theTrigger;
    } else {
      itsBusyFlag = true;
      itsTrigger = theTrigger;
      gameObject.SetActive(true);
      StartCoroutine("ActiveGuardSequence");
    }
  }

  IEnumerator ActiveGuardSequence()
  {
    // WaitWhile uses Unity's object truth test, so it ends when the trigger is destroyed; a
    // trigger registered meanwhile replaces the one being watched.
    yield return new WaitWhile(() => itsTrigger);
    gameObject.SetActive(false);
    itsBusyFlag = false;
  }
}

//----------------------------------------------------------------
