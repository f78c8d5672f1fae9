using UnityEngine;

/// <summary>
/// Holds master volume as a slider position from 0 to 1000 on a log scale and applies it to
/// AudioListener.volume.
/// </summary>
public class AudioVolumeManager : MonoBehaviour {
  //----------------------------------------------------------------

  public string itsPrefsKey;
  public int itsDefaultPosition;

  //----------------------------------------------------------------
  private int itsCurrentPosition;
  //================================================================

  void Awake()
  {
    /// Will be called at first in order to be initialized before AudioSource starts.
    if (0 < itsPrefsKey.Length) {
      // Saved and default values are clamped, so an out-of-range stored value cannot push the
      // volume past the ends of the scale.
      itsCurrentPosition =  Mathf.Clamp(
        PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
    } else {
      itsCurrentPosition =  Mathf.Clamp(itsDefaultPosition, 0, 1000);
    }
    SetAudioVolume(itsCurrentPosition);
  }

  public void SetVolumePosition(int thePosition)
  {
    itsCurrentPosition =  Mathf.Clamp(thePosition, 0, 1000);
    SetAudioVolume(itsCurrentPosition);
  }

  /// <summary>
  /// Inverse of SetAudioVolume: linear 1.0 gives log base 101 of 101, so 1000; linear 0 gives 0.
  /// </summary>
  public int LinearToPosition(float theLinearPosition)
  {
    /// Convert linear volume position to Log scale position for volume slider.

    return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100.0f + 1.0f, 101.0f) * 1000.0f);
  }

  public int RefVolumePosition()
  {
    return itsCurrentPosition;
  }

  public void SavePrefs()
  {
    if (0 < itsPrefsKey.Length) {
      PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
    }
  }

  /// <summary>
  /// volume = (101^(p/1000) - 1) / 100, so position 0 is silent, 1000 is full, and 500 is about
  /// 0.09.
  /// </summary>
  private void SetAudioVolume(int thePosition)
  {
    /// convert thePosition (Log scale) to AudioListener.volume (linear scale) and set it.

    AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101.0f, thePosition * 0.001f) - 1.0f) / 100.0f);
  }
}

//----------------------------------------------------------------
