/*
 * Plays scripted games through GameRun, each in a fresh process, and checks the printed output:
 * one show block picked by its index, or lines such as sound Card counted over the whole run.
 * Cells are counted per sprite, "none" for empty and itsBack for face down, and Score reads a
 * seat's quoted number.
 */
using System.Linq;
using Xunit;
using static GameRun;

/// <summary>
/// Jobs 1 to 5: launch, start, a person's turns, computer seats, the end of a game. With the seed
/// 5, cells 0 and 22 hold two 5s, cells 1 and 2 a 7 and a 1, and cell 51 the joker.
/// </summary>
public class PlayTests
{
   /// <summary>
   /// The first artwork's face-down sprite; 53 such cells, 11 + 10 + 11 + 10 + 11, mean a full
   /// deal.
   /// </summary>
   private const string itsBack = "CardsA@1666,356";
   private const string itsHighlight = "color=(0,0,0.4,1)";

   [Fact]
   public void Job1_LaunchLaysOutTheBoardAndWaits() {
      string theShow = Show(Play("wait 2", "show"), 0);
      Assert.Equal(53, Cells(theShow, "none"));
      Assert.Contains("BackDrop (448,320) sprite=CardsA@1920,0", theShow);
      Assert.Contains("BannerText (448,320) text=\"Version 1.0\"", theShow);
      Assert.Contains("StartButton (688,40) image=CardsA@66,194 color=(1,1,1,1) interactable=True", theShow);
      Assert.Contains("HelpButton (748,40) image=CardsA@130,194 color=(1,1,1,1) interactable=True", theShow);
      Assert.Contains("QuitButton (808,40) image=CardsA@2,194 color=(1,1,1,1) interactable=True", theShow);
      // Count value 1 gives two seats and no PlayerPanel2; the other tests pair value 0 with one
      // seat and value 2 with three.
      Assert.Contains("PlayerCountDropdown (58,600) interactable=True value=1", theShow);
      Assert.Contains("PlayerType0 (128,600) interactable=True value=0", theShow);
      Assert.Contains("PlayerType1 (278,600) interactable=True value=3", theShow);
      Assert.DoesNotContain("PlayerPanel2", theShow);
   }

   [Fact]
   public void Job2_StartDealsAndLocksTheSetup() {
      string theOutput = Play("wait 2", "press StartButton", "wait 1", "show", "press StartButton");
      string theShow = Show(theOutput, 0);
      Assert.Contains("sound Start", theOutput);
      Assert.Equal(53, Cells(theShow, itsBack));
      Assert.DoesNotContain("BannerText", theShow);
      Assert.Contains("PlayerPanel0 (158,600) image=none " + itsHighlight, theShow);
      Assert.Contains("StartButton (688,40) image=CardsA@66,194 color=(1,1,1,1) interactable=False", theShow);
      Assert.Contains("PlayerCountDropdown (58,600) interactable=False", theShow);
      Assert.Contains("PlayerType1 (278,600) interactable=False", theShow);
      Assert.Contains("StartButton cannot be used now", theOutput);
   }

   [Fact]
   public void Job3_APersonsPairsScoreAndMissesPassTheTurn() {
      // Six Card sounds cover cells 0, 22, 1, 51 and 3 and just one of the five clicks between the
      // first two shows; that turn misses, so the turn passes to seat 1, a person by option 0.
      string theOutput = Play("wait 2", "choose PlayerType1 0", "press StartButton", "wait 1",
         "click " + Cell(0), "click " + Cell(22), "click " + Cell(1), "wait 1.2", "show",
         "click " + Cell(1), "click " + Cell(1), "click " + Cell(2) + " 1", "click 5 5", "click " + Cell(2), "wait 1.2", "show",
         "click " + Cell(51), "click " + Cell(3), "wait 1.2", "show");
      string theHit = Show(theOutput, 0);
      Assert.Equal(2, Cells(theHit, "none"));
      Assert.Contains("PlayerScore0 (208,600) text=\"1\"", theHit);
      Assert.Contains("PlayerPanel0 (158,600) image=none " + itsHighlight, theHit);
      string theMiss = Show(theOutput, 1);
      // 53 cells less the two taken: both missed cards lie face down again.
      Assert.Equal(51, Cells(theMiss, itsBack));
      Assert.Contains("PlayerPanel1 (308,600) image=none " + itsHighlight, theMiss);
      // The joker pairs with cell 3, leaving four cells empty.
      Assert.Contains("PlayerScore1 (358,600) text=\"1\"", Show(theOutput, 2));
      Assert.Equal(4, Cells(Show(theOutput, 2), "none"));
      Assert.Equal(6, theOutput.Split("sound Card").Length - 1);
      Assert.Equal(2, theOutput.Split("sound Hit").Length - 1);
      Assert.Equal(1, theOutput.Split("sound Fail").Length - 1);
   }

   [Fact]
   public void Job4_ComputerSeatsPlayAGameByThemselves() {
      // With two computer seats the click leaves cell 0 face down, while one other cell already
      // shows no back.
      string theOutput = Play("wait 2", "choose PlayerType0 1", "choose PlayerType1 5", "press StartButton", "wait 1",
         "click " + Cell(0), "show", "wait 400", "show");
      Assert.Equal(52, Cells(Show(theOutput, 0), itsBack));
      Assert.Contains("GameCell_00 (99,520) sprite=" + itsBack, Show(theOutput, 0));
      Assert.Contains("sound End", theOutput);
      string theEnd = Show(theOutput, 1);
      // Once the game has ended, the two scores add up to 26.
      Assert.Equal(26, Score(theEnd, 0) + Score(theEnd, 1));
   }

   [Fact]
   public void Job5_TheEndShowsTheLastCardAndAllowsANewGame() {
      // A lone computer seat finishes by 91.5 seconds; a second later the board is cleared and the
      // setup unlocked with the score kept, and a new start resets it.
      string theOutput = Play("wait 2", "choose PlayerCountDropdown 0", "choose PlayerType0 5", "press StartButton",
         "wait 91.5", "show", "wait 1", "show", "press StartButton", "wait 1", "show");
      Assert.Contains("sound End", theOutput.Split("> show")[0]);
      // No backs and 52 empty: only the last card, face up, remains.
      Assert.Equal(52, Cells(Show(theOutput, 0), "none"));
      Assert.Equal(0, Cells(Show(theOutput, 0), itsBack));
      string theStandby = Show(theOutput, 1);
      Assert.Equal(53, Cells(theStandby, "none"));
      Assert.Contains("StartButton (688,40) image=CardsA@66,194 color=(1,1,1,1) interactable=True", theStandby);
      Assert.Contains("PlayerType0 (128,600) interactable=True", theStandby);
      Assert.Equal(26, Score(theStandby, 0));
      string theSecond = Show(theOutput, 2);
      Assert.Equal(2, theOutput.Split("sound Start").Length - 1);
      Assert.Contains("PlayerPanel0 (158,600) image=none " + itsHighlight, theSecond);
      Assert.Equal(0, Score(theSecond, 0));
   }

   /// <summary>
   /// Seats 0 and 1 (persons) miss with 6 and 9, then with the other 6 and a 1: the computer in
   /// seat 2 has seen both 6s.
   /// </summary>
   [Theory]
   [InlineData(5, 1)]
   [InlineData(1, 0)]
   public void Rules_AComputerTakesAPairItRemembers(int theTypeOption, int theScore) {
      string theShow = Show(Play("wait 2", "choose PlayerCountDropdown 2", "choose PlayerType1 0", "choose PlayerType2 " + theTypeOption,
         "press StartButton", "wait 1", "click " + Cell(5), "click " + Cell(6), "wait 1.2", "click " + Cell(10), "click " + Cell(7),
         "wait 3.3", "show"), 0);
      Assert.Equal(theScore, Score(theShow, 2));
      // Option 5 is expected to take the remembered pair, emptying cells 5 and 10; option 1 leaves
      // them and scores nothing.
      Assert.Equal(theScore == 1, theShow.Contains("GameCell_05 (448,520) sprite=none") && theShow.Contains("GameCell_10 (798,520) sprite=none"));
   }

   /// <summary>
   /// Parses the text between the first two quotes of the seat's first PlayerScore line, so
   /// text="26" gives 26; First throws when no line matches.
   /// </summary>
   private static int Score(string theShow, int theSeat) {
      string theLine = theShow.Split('\n').First(theFound => theFound.StartsWith("PlayerScore" + theSeat));
      return(int.Parse(theLine.Split('"')[1]));
   }
}
