/*
 * Runs the player setup console: a player-count dropdown, one type dropdown and one score text per
 * player, and panels that highlight the current player. Awake loads the selections packed as five
 * decimal digits in PlayerPrefs. Start slides the console in and unlocks the dropdowns. GameStart
 * locks the dropdowns and returns the types of the active players, and GameEnd unlocks them.
 * GameQuit saves the selections and slides the console out. A type from -1 to 4 is stored as the
 * digit type+2 and shown as the dropdown index type+1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubConsoleManager : MonoBehaviour {
  //----------------------------------------------------------------

  public Dropdown itsPlayerCountDropdown;
  public GameObject [] itsPlayerPanel;
  public Dropdown [] itsPlayerTypeDropdown;
  public Text [] itsPlayerScoreText;

  //----------------------------------------------------------------
  private int itsPlayerCount = 2;
  private int [] itsPlayerType = new int[] { -1, 2, -1, -1, -1 };
  private int itsCurrentPlayer = -1;
  private Transform itsTransform;
  private Image [] itsPlayerPanelImage;
  private Vector3 itsBasePosition;
  private Vector3 itsRestPosition;
  private readonly Color itsNormalColor = new Color(1f, 1f, 1f, 1f);
  private readonly Color itsHilightColor = new Color(0f, 0f, 0.4f, 1f);
  /// <summary>
  /// PlayerPrefs key for the packed player types.
  /// </summary>
  private const string itsPrefsKey = "UserPrefs_Players";
  //================================================================

  void Awake()
  {
    itsTransform = transform;
    itsBasePosition = itsTransform.position;
    // The rest position is 0.4 units above the base; the console starts there and returns there on
    // quit.
    itsRestPosition = itsBasePosition + new Vector3(0f, 0.4f, 0f);
    itsTransform.position = itsRestPosition;

    // Digits are read from the rightmost, which is player 4, to the leftmost, which is player 0.
    // Example: the default 14000 gives player 0 type -1 and player 1 type 2, and its three
    // trailing zeros set the count to 2.
    int theDigits = PlayerPrefs.GetInt(itsPrefsKey, 14000);
    itsPlayerCount = 5;
    for (int inx = 4; 0 <= inx; --inx) {
      int theDigit = theDigits % 10;
      if (0 < theDigit && theDigit < 7) {
        itsPlayerType[inx] = theDigit - 2;
      } else {
        itsPlayerType[inx] = -1;
        // The count ends as the index of the leftmost invalid digit, so players after a gap are
        // dropped, though valid digits beyond it still fill itsPlayerType.
        itsPlayerCount = inx;
      }
      theDigits /= 10;
    }
    // If no digit is valid the count becomes 0, which is raised to one player.
    if (itsPlayerCount == 0) {
      itsPlayerCount = 1;
    }
  }

  /// <summary>
  /// Runs as a coroutine: it caches the panel images, waits 0.5 s, then slides the console in over
  /// 0.4 s. After that it sets the dropdowns without firing their change handlers.
  /// </summary>
  IEnumerator Start()
  {
    float thePastTime = 0f;
    itsPlayerPanelImage = new Image[itsPlayerPanel.Length];
    for (int inx = 0; inx < itsPlayerPanelImage.Length; ++inx) {
      itsPlayerPanelImage[inx] = itsPlayerPanel[inx].GetComponent<Image>();
    }
    yield return new WaitForSeconds(0.5f);
    float theStartTime = Time.time;
    while (thePastTime < 0.4f) {
      itsTransform.position = Vector3.Lerp(itsRestPosition, itsBasePosition, thePastTime / 0.4f);
      yield return null;
      thePastTime = Time.time - theStartTime;
    }
    // Snaps to the exact base position, since the last lerp step stops short of it.
    itsTransform.position = itsBasePosition;

    // Wait a little bit after console finishes sliding.
    yield return null;
    itsPlayerCountDropdown.SetValueWithoutNotify(itsPlayerCount - 1);
    itsPlayerCountDropdown.interactable = true;
    // The loop is fixed at five, so every panel, dropdown and score array needs at least five
    // entries.
    for (int inx = 0; inx < 5; ++inx) {
      itsPlayerPanel[inx].SetActive(inx < itsPlayerCount);
      itsPlayerTypeDropdown[inx].SetValueWithoutNotify(itsPlayerType[inx] + 1);
      itsPlayerTypeDropdown[inx].interactable = true;
    }
  }

  //================================================================

  public int [] GameStart()
  {
    // The array is a copy, so later dropdown changes do not alter what the caller holds.
    int [] thePlayerType = new int[itsPlayerCount];
    itsPlayerCountDropdown.interactable = false;
    for (int inx = 0; inx < 5; ++inx) {
      itsPlayerTypeDropdown[inx].interactable = false;
      itsPlayerScoreText[inx].text = "0";
    }
    for (int inx = 0; inx < itsPlayerCount; ++inx) {
      thePlayerType[inx] = itsPlayerType[inx];
    }
    return thePlayerType;
  }

  public void GameEnd()
  {
    itsPlayerCountDropdown.interactable = true;
    for (int inx = 0; inx < 5; ++inx) {
      itsPlayerTypeDropdown[inx].interactable = true;
    }
    if (0 <= itsCurrentPlayer) {
      itsPlayerPanelImage[itsCurrentPlayer].color = itsNormalColor;
      itsCurrentPlayer = -1;
    }
  }

  /// <summary>
  /// -1 clears the highlight without selecting any player.
  /// </summary>
  public void SetPlayer(int thePlayer)
  {
    if (thePlayer != itsCurrentPlayer) {
      if (0 <= itsCurrentPlayer) {
        itsPlayerPanelImage[itsCurrentPlayer].color = itsNormalColor;
      }
      if (0 <= thePlayer) {
        itsPlayerPanelImage[thePlayer].color = itsHilightColor;
      }
      itsCurrentPlayer = thePlayer;
    }
  }

  public void SetScore(int theScore)
  {
    // Indexes by itsCurrentPlayer, so it needs a prior SetPlayer call with a non-negative index.
    itsPlayerScoreText[itsCurrentPlayer].text = theScore.ToString();
  }

  public void PlayerCountChanged(int theValue)
  {
    // The dropdown index is the count minus one; every score is reset when the count changes.
    itsPlayerCount = theValue + 1;
    for (int inx = 0; inx < 5; ++inx) {
      itsPlayerPanel[inx].SetActive(inx < itsPlayerCount);
      itsPlayerScoreText[inx].text = "0";
    }
  }

  public void Player0Changed(int theValue)
  {
    // Dropdown index 0 maps to type -1.
    itsPlayerType[0] = theValue - 1;
    itsPlayerScoreText[0].text = "0";
  }

  public void Player1Changed(int theValue)
  {
    itsPlayerType[1] = theValue - 1;
    itsPlayerScoreText[1].text = "0";
  }

  public void Player2Changed(int theValue)
  {
    itsPlayerType[2] = theValue - 1;
    itsPlayerScoreText[2].text = "0";
  }

  public void Player3Changed(int theValue)
  {
    itsPlayerType[3] = theValue - 1;
    itsPlayerScoreText[3].text = "0";
  }

  public void Player4Changed(int theValue)
  {
    itsPlayerType[4] = theValue - 1;
    itsPlayerScoreText[4].text = "0";
  }

  public void GameQuit()
  {
    // Packs player 0 as the leftmost digit and writes 0 for slots past the count. Example: a count
    // of 2 with types -1 and 2 gives 14000.
    int theDigits = 0;
    for (int inx = 0; inx < 5; ++inx) {
      theDigits *= 10;
      if (inx < itsPlayerCount) {
        theDigits += itsPlayerType[inx] + 2;
      }
    }
    PlayerPrefs.SetInt(itsPrefsKey, theDigits);
    // The prefs are written before the slide-out starts.
    StartCoroutine("GameQuitSequence");
  }

  IEnumerator GameQuitSequence()
  {
    float thePastTime = 0f;
    itsPlayerCountDropdown.interactable = false;
    for (int inx = 0; inx < 5; ++inx) {
      itsPlayerTypeDropdown[inx].interactable = false;
    }
    // Locks the dropdowns, waits 0.1 s, then lerps back to the rest position over 0.4 s.
    yield return new WaitForSeconds(0.1f);
    float theStartTime = Time.time;
    while (thePastTime < 0.4f) {
      itsTransform.position = Vector3.Lerp(itsBasePosition, itsRestPosition, thePastTime / 0.4f);
      yield return null;
      thePastTime = Time.time - theStartTime;
    }
    itsTransform.position = itsRestPosition;
  }
}

//----------------------------------------------------------------
