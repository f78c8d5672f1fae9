/*
 * Plays short sound effects through static calls, so any script can trigger a sound without
 * holding a reference. Awake stores this instance and its AudioSource in static fields. Each Play
 * method then fires that instance's configured clip at its configured volume through PlayOneShot,
 * so the methods depend on Awake having run first.
 */
using UnityEngine;

public class AudioClipPlayer : MonoBehaviour
{
   public AudioClip itsStartClip;
   public float     itsStartVolume;
   public AudioClip itsEndClip;
   public float     itsEndVolume;
   public AudioClip itsCardClip;
   public float     itsCardVolume;
   public AudioClip itsHitClip;
   public float     itsHitVolume;
   public AudioClip itsFailClip;
   public float     itsFailVolume;
   /// <summary>
   /// Shared by every static Play call; a second instance running Awake later replaces both fields.
   /// </summary>
   private static AudioClipPlayer itsPlayerInstance;
   private static AudioSource     itsAudio;


   /// <summary>
   /// Awake is called when the script instance is being loaded.
   /// </summary>
   void Awake() {
      itsPlayerInstance = this;
      itsAudio          = GetComponent<AudioSource>();
   }

   public static void PlayStart() {
      itsAudio.PlayOneShot(itsPlayerInstance.itsStartClip, itsPlayerInstance.itsStartVolume);
   }

   public static void PlayEnd() {
      itsAudio.PlayOneShot(itsPlayerInstance.itsEndClip, itsPlayerInstance.itsEndVolume);
   }

   public static void PlayCard() {
      itsAudio.PlayOneShot(itsPlayerInstance.itsCardClip, itsPlayerInstance.itsCardVolume);
   }

   public static void PlayHit() {
      itsAudio.PlayOneShot(itsPlayerInstance.itsHitClip, itsPlayerInstance.itsHitVolume);
   }

   public static void PlayFail() {
      itsAudio.PlayOneShot(itsPlayerInstance.itsFailClip, itsPlayerInstance.itsFailVolume);
   }
}
