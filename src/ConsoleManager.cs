/*
 * Slides a control console into view and back out, and enables or disables its buttons and setting
 * controls around those moves. Awake parks the console 0.4 units below its placed position. Start
 * waits, lifts it over 0.4 seconds, enables the controls and clears the busy flag. GameQuit runs
 * the reverse: it tells the sub-console to quit, disables the controls, slides the console down
 * and then clears the flag. RefBusy lets other scripts wait until either move has finished.
 */
using System.Collections;
using UnityEngine;

public class ConsoleManager : MonoBehaviour
{
   public SubConsoleManager   itsSubConsole;
   public UiButtonSwitcher   itsStartButton;
   public UiButtonSwitcher   itsHelpButton;
   public UiButtonSwitcher   itsQuitButton;
   
   private Transform         itsTransform;
   /// <summary>
   /// Starts true so that callers polling RefBusy wait until the opening slide completes.
   /// </summary>
   private bool              itsBusyFlag = true;
   
   private Vector3           itsBasePosition;
   private Vector3           itsRestPosition;
   
   /// <summary>
   /// These three are fetched from this same GameObject in Awake, so they must sit beside this
   /// component.
   /// </summary>
   private CardTypeSelector   itsCardTypeSelector;
   private AudioVolumeSettingSd itsAudioVolumeSetting;
   private ScreenSizeSelectorDd itsScreenSizeSelector;
   
   
   private void Awake() {
      itsTransform           = transform;
      itsCardTypeSelector    = GetComponent<CardTypeSelector>();
      itsAudioVolumeSetting  = GetComponent<AudioVolumeSettingSd>();
      itsScreenSizeSelector  = GetComponent<ScreenSizeSelectorDd>();
      
      itsBasePosition        = itsTransform.position;
      itsRestPosition        = itsBasePosition - new Vector3(0, 0.4f, 0);
      itsTransform.position  = itsRestPosition;
   }

   private IEnumerator Start() {
      float thePastTime = 0;
      
      yield return new WaitForSeconds(0.5f);
      
      float theStartTime = Time.time;
      // Progress comes from elapsed time, so the slide lasts about 0.4 seconds at any frame rate;
      // the assignment after the loop snaps to the exact end point because the last lerp stops
      // short of 1.
      while (thePastTime < 0.4f) {
         itsTransform.position = Vector3.Lerp(itsRestPosition, itsBasePosition, thePastTime / 0.4f);
         yield return null;
         thePastTime = Time.time - theStartTime;
      }
      itsTransform.position = itsBasePosition;
      
      yield return new WaitForSeconds(0.1f);
      itsStartButton.SetInteractable(true);
      itsHelpButton.SetInteractable(true);
      itsQuitButton.SetInteractable(true);
      itsCardTypeSelector.SetOperationAvail(true);
      itsAudioVolumeSetting.SetOperationAvail(true);
      itsScreenSizeSelector.SetOperationAvail(true);
   
      yield return null;
      itsBusyFlag = false;
   }

   public void GameStart() {
      itsStartButton.SetInteractable(false);
   }
   
   public void GameEnd() {
      itsStartButton.SetInteractable(true);
   }

   public void GameQuit() {
      // Set before the coroutine starts so that RefBusy reports true at once.
      itsBusyFlag = true;
      StartCoroutine("GameQuitSequence");
   }

   private IEnumerator GameQuitSequence() {
      float thePastTime = 0;
      
      yield return null;
      
      itsSubConsole.GameQuit();
      
      itsStartButton.SetInteractable(false);
      itsHelpButton.SetInteractable(false);
      itsQuitButton.SetInteractable(false);
      itsCardTypeSelector.SetOperationAvail(false);
      itsAudioVolumeSetting.SetOperationAvail(false);
      itsScreenSizeSelector.SetOperationAvail(false);
      
      yield return new WaitForSeconds(0.1f);
   
      float theStartTime = Time.time;
      while (thePastTime < 0.4f) {
         itsTransform.position = Vector3.Lerp(itsBasePosition, itsRestPosition, thePastTime / 0.4f);
         yield return null;
         thePastTime = Time.time - theStartTime;
      }
      itsTransform.position = itsRestPosition;
      
      yield return null;
      itsBusyFlag = false;
   }

   public bool RefBusy() {
      return(itsBusyFlag);
   }
}
