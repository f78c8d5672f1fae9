/*
 * Drives a volume slider that previews its setting with a looping test sound. Slider changes only
 * set a target position. A coroutine moves the applied position toward that target and pushes each
 * step to the AudioVolumeManager on the same object. Once the mouse is released and the target is
 * reached, it saves the prefs and fades the sound out. Start reads the position the manager loaded
 * in its Awake, so the slider opens at the stored value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioVolumeSettingSd : MonoBehaviour {
  //----------------------------------------------------------------

  public Slider itsAudioVolumeSlider;
  public Text itsAudioVolumeDisplay;
  public bool isSelfAvail;

  //----------------------------------------------------------------
  private AudioVolumeManager itsAudioVolumeManager;
  private LoopAudio itsLoopAudio;

  private float itsTargetPosition;
  private float itsCurrentPosition;
  private bool isOperationAvail = false;
  private bool isAudioTestOn = false;

  //================================================================

  void Awake()
  {
    itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
    itsLoopAudio = GetComponent<LoopAudio>();
  }

  void Start()
  {
    itsTargetPosition = itsAudioVolumeManager.RefVolumePosition();
    itsCurrentPosition = itsTargetPosition;
    itsAudioVolumeSlider.SetValueWithoutNotify(itsCurrentPosition);
    if (itsAudioVolumeDisplay) {
      // The display shows the position divided by ten, so a position of 1000 reads as 100.
      itsAudioVolumeDisplay.text = (itsCurrentPosition / 10f).ToString("N0");
    }
    SetOperationAvail(isSelfAvail);
  }

  public void SetOperationAvail(bool theValue)
  {
    isOperationAvail = theValue;
    itsAudioVolumeSlider.interactable = theValue;
  }

  public void ChangeAudioVolume(float theValue)
  {
    if (isOperationAvail) {
      // The first change while idle starts the test sound with a 0.25 s fade-in and starts the
      // coroutine; later changes during the test only move the target.
      if (!isAudioTestOn) {
        itsLoopAudio.PlayAudio(0.25f);
        isAudioTestOn = true;
        StartCoroutine("AudioTestSequence");
      }
      itsTargetPosition = theValue;
      if (itsAudioVolumeDisplay) {
        itsAudioVolumeDisplay.text = Mathf.RoundToInt(theValue / 10f).ToString();
      }
    }
  }

  IEnumerator AudioTestSequence()
  {
    // The loop also keeps running while the left button is held after the target is reached, so
    // pausing mid-drag does not end the test.
    while (Input.GetMouseButton(0) || itsTargetPosition != itsCurrentPosition) {
        // It calms down gradually and saves after the slider is released.
      if (itsTargetPosition != itsCurrentPosition) {
        if (itsTargetPosition < itsCurrentPosition) {
          // At 4000 units per second the full 0 to 1000 range takes 0.25 s; clamping at the target
          // lets the exact equality test end the loop.
          itsCurrentPosition -= (4000f * Time.deltaTime);
          if (itsCurrentPosition < itsTargetPosition) {
            itsCurrentPosition = itsTargetPosition;
          }
        } else {
          itsCurrentPosition += (4000f * Time.deltaTime);
          if (itsTargetPosition < itsCurrentPosition) {
            itsCurrentPosition = itsTargetPosition;
          }
        }
        itsAudioVolumeManager.SetVolumePosition(Mathf.RoundToInt(itsCurrentPosition));
      }
      yield return null;
    }
    // The prefs are saved 0.1 s after settling, then the test sound fades out over 0.5 s.
    yield return new WaitForSeconds(0.1f);
    itsAudioVolumeManager.SavePrefs();
    isAudioTestOn = false;
    itsLoopAudio.StopAudio(0.5f);
  }
}

//----------------------------------------------------------------
