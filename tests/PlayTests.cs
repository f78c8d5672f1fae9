using Xunit;
using static GameRun;

/// <summary>
/// Jobs 1 to 5: launch, start, a person's turns, computer seats, the end of a game. With the seed
/// 5, cells 0 and 22 hold two 5s, cells 1 and 2 a 7 and a 1, and cell 51 the joker.
/// </summary>
public class PlayTests
{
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
}
