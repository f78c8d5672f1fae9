/*
 * Loops the AudioSource on this object with a fade-in and a fade-out, scaling the volume it had at
 * Start. PlayAudio and StopAudio only set the phase, rate and speed. The PlaySequence coroutine
 * advances the rate each frame and stops the source once the rate reaches zero. The phases run
 * OFF, START, ON, STOP, then back to OFF. Start must run before PlayAudio, because it caches the
 * source and its base volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoopAudio : MonoBehaviour {

  private enum enumLoopAudioPhase {
    OFF,
    START,
    ON,
    STOP
  }

  private AudioSource itsAudioSource;
  private float itsBaseVolume;

  private float itsVolumeRate;
  private float itsVolumeSpeed;
  private enumLoopAudioPhase itsPhase;

  private bool isActive = false;

  //================================================================

  void Start()
  {
    itsAudioSource = GetComponent<AudioSource>();
    itsBaseVolume = itsAudioSource.volume;
  }

  public void PlayAudio(float theDelay)
  {
    // Calls made during START or ON change nothing.
    switch (itsPhase) {
    case enumLoopAudioPhase.OFF:
      itsPhase = enumLoopAudioPhase.START;
      if (0f < theDelay) {
        itsVolumeRate = 0f;
        // Speed is the rate change per second: a delay of 0.25 s gives 4, so the rate goes from 0
        // to 1 in 0.25 s.
        itsVolumeSpeed = 1f / theDelay;
      } else {
        itsVolumeRate = 1f;
        itsVolumeSpeed = 1f;
      }
      itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
      StartCoroutine("PlaySequence");
      break;
    case enumLoopAudioPhase.STOP:
      // Playing again during a fade-out reverses the fade from the current rate, without
      // restarting the clip or the coroutine.
      itsPhase = enumLoopAudioPhase.START;
      if (0f < theDelay) {
        itsVolumeSpeed = 1f / theDelay;
      } else {
        itsVolumeRate = 1f;
        itsVolumeSpeed = 1f;
      }
      itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
      break;
    }
  }

  public void StopAudio(float theDelay)
  {
    // Stopping while OFF or already in STOP is ignored.
    switch (itsPhase) {
    case enumLoopAudioPhase.START:
    case enumLoopAudioPhase.ON:
      itsPhase = enumLoopAudioPhase.STOP;
      if (0f < theDelay) {
        itsVolumeSpeed = 1f / theDelay;
      } else {
        // With no delay the rate drops to 0, so the coroutine's next step goes below zero and
        // stops the source.
        itsVolumeRate = 0f;
        itsVolumeSpeed = 1f;
      }
      break;
    }
  }

  //================================
  // called via StartCoroutine

  IEnumerator PlaySequence()
  {
    itsAudioSource.Play();
    isActive = true;
    while (isActive) {
      switch (itsPhase) {
      case enumLoopAudioPhase.START:
        itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
        if (1f < itsVolumeRate) {
          itsVolumeRate = 1f;
          itsPhase = enumLoopAudioPhase.ON;
        }
        itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
        break;
      case enumLoopAudioPhase.STOP:
        itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
        if (itsVolumeRate < 0f) {
          itsVolumeRate = 0f;
          isActive = false;
        }
        itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
        break;
      }
      // Skipping the yield once the rate hits zero stops the source in the same frame.
      if (isActive) {
        yield return null;
      }
    }
    itsAudioSource.Stop();
    itsPhase = enumLoopAudioPhase.OFF;
  }
}

//----------------------------------------------------------------
