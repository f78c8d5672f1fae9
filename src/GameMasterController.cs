/*
 * Runs a memory card game on 53 cells. It builds the grid, shuffles and deals, alternates turns
 * between human and computer players, checks each opened pair, and ends when one card is left.
 * Phases go from OPENING to STANDBY, then through START and RUN for each game and back to STANDBY,
 * and finally to ENDING and QUIT. Cells report openings through CellOpen: the first opening is
 * recorded, and the second starts a delayed check that removes or closes the pair. BusyIn and
 * BusyOut switch the click dispatcher off while these sequences run.
 */
using System.Collections;
using UnityEngine;

public class GameMasterController : MonoBehaviour
{
   public GameObject       itsGameCellPrefab;
   public ConsoleManager   itsConsole;
   public SubConsoleManager itsSubConsole;
   public GameObject       itsFieldGuard;
   public GameObject       itsHelp;
   public GameObject       itsBanner;

   private MouseClickDispatcher itsMouseClickDispatcher;
   /// <summary>
   /// Indexed by table position 0 to 52; cards never move between cells, and the shuffle table maps
   /// each cell to a card.
   /// </summary>
   private GameCellController[] itsGameCell = new GameCellController[53];

   /// <summary>
   /// Card identity by deck index: indices 0 to 51 map to suit ix/13 and number ix%13, and index 52
   /// is the extra card with suit 4.
   /// </summary>
   private (int suit, int number)[] itsCardTable = new (int suit, int number)[53];
   /// <summary>
   /// Maps each cell index to a deck index; it is set up only once in Awake, so each shuffle starts
   /// from the previous game's order.
   /// </summary>
   private int[] itsShuffleTable = new int[53];
   /// <summary>
   /// Number per cell used for matching; the suit-4 card stores -1, which TestNumber treats as
   /// matching anything.
   /// </summary>
   private int[] itsNumberTable  = new int[53];
   /// <summary>
   /// The opening sequence number of each cell's latest opening; the large negative start keeps
   /// unopened cells below any scope limit.
   /// </summary>
   private int[] itsOpenTable    = new int[53];
   private bool[] itsPresenceTable = new bool[53];
   private int[] itsMasterEvalTable = new int[53];

   private int   itsOpenCounter;
   private int   itsCardCount;
   private int   itsOpenCell1 = -1;
   private int   itsOpenCell2 = -1;

   private int[] itsScoreTable = new int[5];
   
   /// <summary>
   /// Recall depth for each computer level, which is how many recent openings that player can
   /// remember; level 0 remembers none.
   /// </summary>
   private readonly int[] itsScopeTable = {  0, 2, 6, 18, 54 };

   private enum enumGamePhase {
      INIT, OPENING, STANDBY, START, RUN, STOP, ENDING, QUIT
   }
   private enumGamePhase itsGamePhase;

   private int itsPlayerCount;
   private int[] itsPlayerTable;
   private int  itsCurrentPlayer;
   /// <summary>
   /// Starts true so that the first BusyOut call in Start switches the dispatcher on.
   /// </summary>
   private bool itsBusyFlag = true;
   
   private void Awake() {
      itsMouseClickDispatcher = GetComponent<MouseClickDispatcher>();
      
      for (int ix = 0; ix < 52; ++ix) {
         // suit, number
         itsCardTable[ix] = (ix / 13, ix % 13);
      }
      // The extra card gets suit 4, number 0, which is the first sprite of the provider's fifth
      // row.
      itsCardTable[52] = (4, 0);
      
      for (int ix = 0; ix < itsShuffleTable.Length; ++ix) {
         itsShuffleTable[ix] = ix;
      }
   }
   
   private IEnumerator Start() {
      Transform theSceneTransform = transform;
      CardSpriteProvider theSpriteProvider = GetComponent<CardSpriteProvider>();
      GameObject theCell;
      
      float theRowY;
      float theColX;
   
      itsGamePhase = enumGamePhase.OPENING;
      
      theRowY  = 2.005f;
      // Five rows of 11, 10, 11, 10 and 11 cells fill indices 0-10, 11-20, 21-31, 32-41 and 42-52;
      // the 10-cell rows start 0.35 units further right, so the rows are staggered.
      for (int ix = 0; ix < 11; ++ix) {
         theColX = -3.495f + ix * 0.7f;
         theCell = Instantiate(itsGameCellPrefab, new Vector3(theColX, theRowY, 0), Quaternion.identity);
         theCell.transform.parent = theSceneTransform;
         itsGameCell[ix] = theCell.GetComponent<GameCellController>();
         itsGameCell[ix].Setup(ix, this, theSpriteProvider);
      }
      
      theRowY  = 1.005f;
      for (int ix = 0; ix < 10; ++ix) {
         theColX = -3.145f + ix * 0.7f;
         theCell = Instantiate(itsGameCellPrefab, new Vector3(theColX, theRowY, 0), Quaternion.identity);
         theCell.transform.parent = theSceneTransform;
         itsGameCell[ix + 11] = theCell.GetComponent<GameCellController>();
         itsGameCell[ix + 11].Setup(ix + 11, this, theSpriteProvider);
      }
      
      theRowY  = 0.005f;
      for (int ix = 0; ix < 11; ++ix) {
         theColX = -3.495f + ix * 0.7f;
         theCell = Instantiate(itsGameCellPrefab, new Vector3(theColX, theRowY, 0), Quaternion.identity);
         theCell.transform.parent = theSceneTransform;
         itsGameCell[ix + 21] = theCell.GetComponent<GameCellController>();
         itsGameCell[ix + 21].Setup(ix + 21, this, theSpriteProvider);
      }
      
      theRowY  = -0.995f;
      for (int ix = 0; ix < 10; ++ix) {
         theColX = -3.145f + ix * 0.7f;
         theCell = Instantiate(itsGameCellPrefab, new Vector3(theColX, theRowY, 0), Quaternion.identity);
         theCell.transform.parent = theSceneTransform;
         itsGameCell[ix + 32] = theCell.GetComponent<GameCellController>();
         itsGameCell[ix + 32].Setup(ix + 32, this, theSpriteProvider);
      }
      
      theRowY  = -1.995f;
      for (int ix = 0; ix < 11; ++ix) {
         theColX = -3.495f + ix * 0.7f;
         theCell = Instantiate(itsGameCellPrefab, new Vector3(theColX, theRowY, 0), Quaternion.identity);
         theCell.transform.parent = theSceneTransform;
         itsGameCell[ix + 42] = theCell.GetComponent<GameCellController>();
         itsGameCell[ix + 42].Setup(ix + 42, this, theSpriteProvider);
      }

      yield return new WaitForSeconds(0.9f);

      // Waits for the console's opening slide before accepting commands.
      yield return new WaitWhile(() => itsConsole.RefBusy());

      itsBanner.SetActive(true);

      itsGamePhase = enumGamePhase.STANDBY;
      BusyOut();
   }

   /* Start menu */
   public void CommandStart() {
      // Ignored outside STANDBY, so repeated presses during a game do nothing.
      if (itsGamePhase == enumGamePhase.STANDBY) {

         BusyIn();

         itsGamePhase = enumGamePhase.START;
         
         itsConsole.GameStart();
         // One entry per player: a negative value is a human, and zero or more is a computer level
         // that indexes the scope table.
         itsPlayerTable = itsSubConsole.GameStart();

         itsPlayerCount = itsPlayerTable.Length;

         StartCoroutine("GameStartSequence");
      }
   }
   
   private IEnumerator GameStartSequence() {
      (int suit, int number) theCard;
      
      for (int ix = 0; ix < 5; ++ix) {
         itsScoreTable[ix] = 0;
      }
      
      ShuffleCard();
      
      yield return new WaitForSeconds(0.1f);
      
      if (itsBanner != null) {
         Destroy(itsBanner);
         yield return new WaitForSeconds(0.1f);
      }
      
      AudioClipPlayer.PlayStart();
      
      // Cell aix receives deck card itsShuffleTable[aix], and every cell is reset to present and
      // never opened.
      for (int aix = 0; aix < 53; ++aix) {
         theCard = itsCardTable[itsShuffleTable[aix]];
         itsGameCell[aix].PlaceCard(theCard.suit, theCard.number);
         itsNumberTable[aix] = (theCard.suit < 4) ? theCard.number : -1;
         itsOpenTable[aix] = -9999999;
         itsPresenceTable[aix] = true;
         itsMasterEvalTable[aix] = 0;
      }
      
      itsCardCount = 53;
      itsOpenCounter = 0;
      
      yield return new WaitForSeconds(0.1f);
      
      SwitchPlayer(true);
      
      itsGamePhase = enumGamePhase.RUN;
      BusyOut();
   }

   /// <summary>
   /// Swaps each position with a different random position. Random.Range(0, 52) yields 0 to 51, and
   /// values at or above aix shift up by one, so bix covers 0 to 52 except aix; for aix 5, a draw
   /// of 5 becomes 6 and a draw of 4 stays 4.
   /// </summary>
   private void ShuffleCard() {
      for (int aix = 0; aix < 53; ++aix) {
         int bix = Random.Range(0, 52);
         if (aix <= bix) {
            bix += 1;
         }
         (itsShuffleTable[aix], itsShuffleTable[bix]) = (itsShuffleTable[bix], itsShuffleTable[aix]);
      }
   }
   
   private void SwitchPlayer(bool theInitFlag) {
      // Wraps around the player list; with 3 players, player 2 passes the turn to player 0.
      itsCurrentPlayer = theInitFlag ? 0 : (itsCurrentPlayer + 1) % itsPlayerCount;

      itsSubConsole.SetPlayer(itsCurrentPlayer);
      
      // The field guard is active during computer turns and inactive during human turns.
      if (0 <= itsPlayerTable[itsCurrentPlayer]) {
         itsFieldGuard.SetActive(true);
         AiPlayer(itsPlayerTable[itsCurrentPlayer]);
      }
      else {
         itsFieldGuard.SetActive(false);
      }
   }

   /// <summary>
   /// Used when the same player keeps the turn; it starts another computer choice without touching
   /// the guard.
   /// </summary>
   private void ContPlayer() {
      if (0 <= itsPlayerTable[itsCurrentPlayer]) {
         AiPlayer(itsPlayerTable[itsCurrentPlayer]);
      }
   }
   
   /// <summary>
   /// Picks a cell by priority: first any cell scored 1 (a remembered match), otherwise any cell
   /// scored 0 (not remembered), otherwise any cell scored -1 (remembered with no match). It
   /// chooses uniformly within that group and clicks the cell after a half-second delay.
   /// </summary>
   private void AiPlayer(int thePlayerLevel) {
      int[] theEvalTable  = new int[53];
      int[] theChoiceList = new int[53];
      int   theChoiceLength = 0;

      // The scope is the current player's recall depth, so older openings count as unknown.
      MakeEvalTable(theEvalTable, itsScopeTable[itsPlayerTable[itsCurrentPlayer]]);
      
      for (int ix = 0; ix < 53; ++ix) {
         if (0 < theEvalTable[ix]) {
            theChoiceList[theChoiceLength] = ix;
            ++theChoiceLength;
         }
      }
      
      if (theChoiceLength == 0) {
         for (int ix = 0; ix < 53; ++ix) {
            if (theEvalTable[ix] == 0) {
               theChoiceList[theChoiceLength] = ix;
               ++theChoiceLength;
            }
         }
      }
      
      if (theChoiceLength == 0) {
         for (int ix = 0; ix < 53; ++ix) {
            if (theEvalTable[ix] == -1) {
               theChoiceList[theChoiceLength] = ix;
               ++theChoiceLength;
            }
         }
      }
      
      if (0 < theChoiceLength) {
         StartCoroutine("AiPlayerSequence", theChoiceList[Random.Range(0, theChoiceLength)]);
      }
      else {
         print("AiSeqrchError");
      }
   }
   
   private IEnumerator AiPlayerSequence(int theTargetCell) {
      yield return new WaitForSeconds(0.5f);
      itsGameCell[theTargetCell].MouseClick(0);
   }
   
   /// <summary>
   /// Called by a cell after it is clicked. The first opening of a turn records the cell and lets a
   /// computer player choose its second card. The second opening disables clicks and schedules the
   /// pair check.
   /// </summary>
   public void CellOpen(int theOpenIndex) {
      ++itsOpenCounter;
      itsOpenTable[theOpenIndex] = itsOpenCounter;
      if (itsOpenCell1 < 0) {
         itsOpenCell1 = theOpenIndex;
         MakeEvalTable(itsMasterEvalTable, 10000);
         ContPlayer();
      }
      else {
         bool theTestFlag = false;

         BusyIn();

         itsOpenCell2 = theOpenIndex;
         (int suit1, int number1) = itsCardTable[itsShuffleTable[itsOpenCell1]];
         (int suit2, int number2) = itsCardTable[itsShuffleTable[itsOpenCell2]];
         // Two regular cards match only on equal numbers; if either card is the suit-4 card, the
         // pair always counts as a match.
         if (suit1 < 4 && suit2 < 4) {
            if (number1 == number2) {
               theTestFlag = true;
            }
         }
         else {
            theTestFlag = true;
         }
         
         StartCoroutine("CellOpenSequence", theTestFlag);
      }
   }

   private IEnumerator CellOpenSequence(bool theTestFlag) {
      // Keeps both faces visible for one second before the pair is removed or closed.
      yield return new WaitForSeconds(1.0f);
      
      if (theTestFlag) {
         AudioClipPlayer.PlayHit();
         itsGameCell[itsOpenCell1].RemoveCard();
         itsGameCell[itsOpenCell2].RemoveCard();
         itsPresenceTable[itsOpenCell1] = false;
         itsPresenceTable[itsOpenCell2] = false;
         itsCardCount -= 2;
         itsScoreTable[itsCurrentPlayer] += 1;
         itsSubConsole.SetScore(itsScoreTable[itsCurrentPlayer]);
      }
      else {
         AudioClipPlayer.PlayFail();
         itsGameCell[itsOpenCell1].CloseCard();
         itsGameCell[itsOpenCell2].CloseCard();
      }

      itsOpenCell1 = -1;
      itsOpenCell2 = -1;
      
      // The count goes 53, 51 and so on down to 1, and reaching 1 ends the game.
      if (1 < itsCardCount) {
         MakeEvalTable(itsMasterEvalTable, 10000);
         
         // A match keeps the turn with the same player; a miss passes the turn on.
         if (!theTestFlag) {
            SwitchPlayer(false);
         }
         else {
            ContPlayer();
         }

         BusyOut();
      }
      else {
         itsGamePhase = enumGamePhase.STOP;
         StartCoroutine("GameEndSequence");
      }
   }
   
   /// <summary>
   /// Reveals the last card, clears the table, and returns to STANDBY with the start button enabled
   /// again.
   /// </summary>
   private IEnumerator GameEndSequence() {
      yield return new WaitForSeconds(1.0f);
      
      AudioClipPlayer.PlayEnd();

      for (int ix = 0; ix < 53; ++ix) {
         itsGameCell[ix].OpenCard();
      }

      yield return new WaitForSeconds(0.5f);

      for (int ix = 0; ix < 53; ++ix) {
         itsGameCell[ix].RemoveCard();
      }
      
      BusyOut();
      
      itsGamePhase = enumGamePhase.STANDBY;
      itsFieldGuard.SetActive(false);
      itsConsole.GameEnd();
      itsSubConsole.GameEnd();

      System.GC.Collect();
   }

   /// <summary>
   /// The scope limit is the opening counter minus the recall depth; with counter 20 and depth 6,
   /// openings numbered 15 to 20 count as remembered in MakeEvalTable0.
   /// </summary>
   private void MakeEvalTable(int[] theEvalTable, int theScope) {
      if (itsOpenCell1 < 0) {
         MakeEvalTable0(theEvalTable, itsOpenCounter - theScope);
      }
      else {
         MakeEvalTable1(theEvalTable, itsOpenCounter - theScope);
      }
   }
   
   /// <summary>
   /// Scores cells for picking a first card: -2 if removed, 0 if not remembered, -1 if remembered
   /// with no remembered partner, and 1 if remembered with a remembered matching partner. If any
   /// cell scores 1, every 0 drops to -1 so that only the matching cells stay above -1.
   /// </summary>
   private void MakeEvalTable0(int[] theEvalTable, int theScopeLimit) {
      int ix;
      bool theGuessedFlag = false;
      
      for (ix = 0; ix < 53; ++ix) {
         if (itsPresenceTable[ix]) {
            if (theScopeLimit < itsOpenTable[ix]) {
               theEvalTable[ix] = -1;
               for (int jx = 0; jx < 53; ++jx) {
                  if (jx != ix && itsPresenceTable[jx] && theScopeLimit < itsOpenTable[jx] && TestNumber(itsNumberTable[ix], itsNumberTable[jx])) {
                     theEvalTable[ix] = 1;
                     theGuessedFlag = true;
                  }
               }
            }
            else {
               theEvalTable[ix] = 0;
            }
         }
         else {
            theEvalTable[ix] = -2;
         }
      }
      
      if (theGuessedFlag) {
         for (ix = 0; ix < 53; ++ix) {
            if (theEvalTable[ix] == 0) {
               theEvalTable[ix] = -1;
            }
         }
      }
   }
   
   /// <summary>
   /// Scores cells for picking a second card against itsOpenCell1. Remembered cells score 1 if they
   /// match it and -1 otherwise, unremembered cells score 0, and removed cells and the open cell
   /// itself score -2. The comparison is &lt;= here, so an opening exactly at the limit still
   /// counts.
   /// </summary>
   private void MakeEvalTable1(int[] theEvalTable, int theScopeLimit) {
      int ix;
      bool theGuessedFlag = false;
      
      for (ix = 0; ix < 53; ++ix) {
         if (ix != itsOpenCell1) {
            if (itsPresenceTable[ix]) {
               if (theScopeLimit <= itsOpenTable[ix]) {
                  if (TestNumber(itsNumberTable[ix], itsNumberTable[itsOpenCell1])) {
                     theEvalTable[ix] = 1;
                     theGuessedFlag = true;
                  }
                  else {
                     theEvalTable[ix] = -1;
                  }
               }
               else {
                  theEvalTable[ix] = 0;
               }
            }
            else {
               theEvalTable[ix] = -2;
            }
         }
         else {
            theEvalTable[ix] = -2;
         }
      }
      
      if (theGuessedFlag) {
         for (ix = 0; ix < 53; ++ix) {
            if (theEvalTable[ix] == 0) {
               theEvalTable[ix] = -1;
            }
         }
      }
   }
   
   /// <summary>
   /// Returns true when the numbers are equal or either one is negative, so the suit-4 card's -1
   /// matches any number.
   /// </summary>
   private bool TestNumber(int theValue1, int theValue2) {
      bool   theTestFlag = true;
      
      if (theValue1 != theValue2 && 0 <= theValue1 && 0 <= theValue2) {
         theTestFlag = false;
      }
      
      return(theTestFlag);
   }
   
   public void CommandHelp() {
      if (itsBanner != null) {
         Destroy(itsBanner);
      }
      
      itsHelp.SetActive(true);
   }
   
   /// <summary>
   /// Accepted in any phase; outside STANDBY, the quit sequence clears the dealt cards first.
   /// </summary>
   public void CommandQuit() {
      bool theAbortFlag = (itsGamePhase != enumGamePhase.STANDBY);
      
      BusyIn();
      
      itsGamePhase = enumGamePhase.ENDING;
      
      StartCoroutine("GameQuitSequence", theAbortFlag);
   }
   
   private IEnumerator GameQuitSequence(bool theAbortFlag) {
      yield return new WaitForSeconds(0.1f);
   
      if (itsBanner != null) {
         Destroy(itsBanner);
         yield return new WaitForSeconds(0.1f);
      }
      
      if (theAbortFlag) {
         for (int aix = 0; aix < 53; ++aix) {
            itsGameCell[aix].RemoveCard();
         }
         
         print("Abort");
      }

      itsConsole.GameQuit();
      
      // Waits for the console to finish sliding away before quitting.
      yield return new WaitWhile(() => itsConsole.RefBusy());
      
      yield return new WaitForSeconds(0.2f);
      
      itsGamePhase = enumGamePhase.QUIT;
      
      // Application.Quit has no effect in the editor, so only a log line is printed there.
      if (Application.isEditor) {
         print("QUIT");
      }
      else {
         Application.Quit();
      }
   }

   /// <summary>
   /// BusyIn and BusyOut act only on a change of state, so repeated calls do not toggle the
   /// dispatcher twice.
   /// </summary>
   private void BusyIn() {
      if (!itsBusyFlag) {
         itsBusyFlag = true;
         itsMouseClickDispatcher.SetActive(false);
      }
   }

   private void BusyOut() {
      if (itsBusyFlag) {
         itsBusyFlag = false;
         itsMouseClickDispatcher.SetActive(true);
      }
   }
}
