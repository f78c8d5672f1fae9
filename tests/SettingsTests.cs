/*
 * Checks each setting through GameRun scripts. A setting that must last gets two launches in one
 * folder from NewFolder, the second reading what the first saved there, and order across commands
 * is checked with Regex.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

/// <summary>
/// Jobs 6 to 13: seat setup, artwork, volume, window size, help, quit, mouse and cursor, and the
/// dropdown guard. With the seed 5, cell 0 holds the 5 of suit 1.
/// </summary>
public class SettingsTests
{
   [Fact]
   public void Job6_SeatSetupClearsScoresAndIsKeptForTheNextLaunch() {
      string theFolder = NewFolder();
      // A lone computer seat plays to 26; choosing the count and a type then resets every score to
      // 0 and adds seat 2, and quitting saves the setup.
      string theOutput = PlayIn(theFolder, "wait 2", "choose PlayerCountDropdown 0", "choose PlayerType0 5", "press StartButton",
         "wait 95", "show", "choose PlayerCountDropdown 2", "choose PlayerType2 2", "show", "press QuitButton", "wait 2");
      Assert.Contains("PlayerScore0 (208,600) text=\"26\"", Show(theOutput, 0));
      Assert.Contains("PlayerScore0 (208,600) text=\"0\"", Show(theOutput, 1));
      Assert.Contains("PlayerScore2 (508,600) text=\"0\"", Show(theOutput, 1));
      Assert.DoesNotContain("PlayerPanel3", Show(theOutput, 1));
      // The second launch shows the saved count and types, PlayerType1 still at its default 3, and
      // after start computer seat 0 turns a card.
      theOutput = PlayIn(theFolder, "wait 2", "show", "press StartButton", "wait 3");
      Assert.Contains("PlayerCountDropdown (58,600) interactable=True value=2", theOutput);
      Assert.Contains("PlayerType0 (128,600) interactable=True value=5", theOutput);
      Assert.Contains("PlayerType1 (278,600) interactable=True value=3", theOutput);
      Assert.Contains("PlayerType2 (428,600) interactable=True value=2", theOutput);
      Assert.Contains("sound Card", theOutput);
   }

   [Fact]
   public void Job7_ArtworkRecutsCardsButtonsAndJokerAtOnce() {
      string theFolder = NewFolder();
      // Option 1 moves every sprite to CardsB at the same places: the turned cell 0, the 52 backs,
      // the buttons, and the help page's CloseButton and joker.
      string theShow = Show(PlayIn(theFolder, "wait 2", "press StartButton", "wait 1", "click " + Cell(0),
         "choose CardTypeDropdown 1", "press HelpButton", "show"), 0);
      Assert.Contains("GameCell_00 (99,520) sprite=CardsB@642,692", theShow);
      Assert.Equal(52, Cells(theShow, "CardsB@1666,356"));
      Assert.Contains("StartButton (688,40) image=CardsB@66,194", theShow);
      Assert.Contains("CloseButton (828,520) image=CardsB@194,194", theShow);
      Assert.Contains("JokerImage (108,480) image=CardsB@1666,860", theShow);
      theShow = Show(PlayIn(theFolder, "wait 2", "show"), 0);
      Assert.Contains("CardTypeDropdown (78,40) interactable=True value=1", theShow);
      Assert.Contains("QuitButton (808,40) image=CardsB@2,194", theShow);
   }

   [Fact]
   public void Job8_VolumeEasesToTheSliderAndIsSaved() {
      string theFolder = NewFolder();
      // Slider value 300 shows as 30 at once, a VolumeTest sound is logged looping and then
      // stopped, and a second later the volume reads 0.0299.
      string theOutput = PlayIn(theFolder, "wait 2", "slide VolumeSlider 300", "show", "wait 1", "show");
      Assert.Contains("VolumeDisplay (278,40) text=\"30\"", Show(theOutput, 0));
      Assert.Matches("(?s)sound VolumeTest looping.*sound VolumeTest stopped", theOutput);
      Assert.Contains("volume=0.0299", Show(theOutput, 1));
      Assert.Contains("VolumeSlider (208,40) interactable=True value=300", PlayIn(theFolder, "wait 2", "show"));
   }

   [Fact]
   public void Job9_WindowSizesLetterboxAndFit() {
      // At height 700 the 896×640 view is 980 wide, leaving 110-pixel margins: view x 110/1200 ≈
      // 0.0917, width 980/1200 ≈ 0.8167. Cell 0's base pixel (98.5, 520.5) scaled by 700/640 is
      // about (107.7, 569.3), and the margin gives the clicked 217.7.
      string theOutput = Play("wait 2", "choose WindowSizeDropdown 1", "wait 1", "show", "resize 1200 700", "press StartButton", "wait 1", "show",
         "click 217.7 569.3", "press FitButton", "press ResetButton", "choose WindowSizeDropdown 2");
      Assert.Contains("window 1344x960 windowed", theOutput);
      Assert.Contains("WindowSizeDropdown (552,60) interactable=True value=1", Show(theOutput, 0));
      string theShow = Show(theOutput, 1);
      Assert.Contains("view=(0.09166667,0,0.81666666,1)", theShow);
      Assert.Contains("value=3 options=896×640|1344×960|Full Screen|1200×700*", theShow);
      Assert.Contains("FitButton (622,44) image=none color=(1,1,1,1) interactable=True", theShow);
      Assert.Contains("GameCell_00 (218,569) sprite=CardsA@1666,356", theShow);
      // Fit gives 980x700, Reset 896x640, and full screen 1512x1080, again 1.4 times as wide as
      // high.
      Assert.Matches("(?s)> click [^>]*sound Card.*window 980x700 windowed.*window 896x640 windowed.*window 1512x1080 full screen", theOutput);
   }

   [Fact]
   public void Job10_HelpPagesOpenSwitchCloseAndKeepThePage() {
      // Help replaces the banner and, while open, the started board turns no card; the page button
      // changes the text and drops the joker, and reopening keeps the page.
      string theOutput = Play("wait 2", "press HelpButton", "show", "press StartButton", "wait 1", "click " + Cell(0),
         "press PageButton1", "show", "press CloseButton", "show", "press HelpButton", "show");
      Assert.DoesNotContain("BannerText", Show(theOutput, 0));
      Assert.Contains("HelpText (448,360) text=\"How to play", Show(theOutput, 0));
      Assert.Contains("JokerImage", Show(theOutput, 0));
      Assert.DoesNotContain("sound Card", theOutput);
      Assert.Contains("HelpText (448,360) text=\"Seats and controls", Show(theOutput, 1));
      Assert.DoesNotContain("JokerImage", Show(theOutput, 1));
      Assert.DoesNotContain("HelpText", Show(theOutput, 2));
      Assert.Contains("HelpText (448,360) text=\"Seats and controls", Show(theOutput, 3));
   }

   [Fact]
   public void Job11_QuitClearsDisablesSlidesOutSavesAndEnds() {
      string theFolder = NewFolder();
      // By 0.8 seconds the board is empty, the top row has moved from y 40 to 0 and the seat row
      // from 600 to 640, all locked.
      string theOutput = PlayIn(theFolder, "wait 2", "choose PlayerType1 5", "press StartButton", "wait 1", "click " + Cell(0),
         "press QuitButton", "wait 0.8", "show", "wait 2", "show");
      string theShow = Show(theOutput, 0);
      Assert.Equal(53, Cells(theShow, "none"));
      foreach (string theControl in new[] { "StartButton (688,0)", "HelpButton (748,0)", "QuitButton (808,0)" }) {
         Assert.Matches(Regex.Escape(theControl) + " .* interactable=False", theShow);
      }
      foreach (string theControl in new[] { "CardTypeDropdown (78,0)", "VolumeSlider (208,0)", "WindowSizeDropdown (368,0)", "PlayerCountDropdown (58,640)", "PlayerType1 (278,640)" }) {
         Assert.Contains(theControl + " interactable=False", theShow);
      }
      Assert.EndsWith(" quit", theOutput.TrimEnd());
      Assert.Contains("UserPrefs_Players=16000", File.ReadAllText(Path.Combine(theFolder, "PlayerPrefs.txt")));
   }

   [Fact]
   public void Job12_CursorShowsWhatCanBeClicked() {
      string theOutput = Play("wait 2", "move 688 40", "move 448 320", "press StartButton", "wait 1", "move 688 40",
         "click " + Cell(0), "click " + Cell(0), "resize 1200 700", "wait 1", "click 50 350");
      // [^>]* keeps each match inside one command's output: before the deal StartButton gives
      // CursorM1 and the board CursorM0, after it the board gives M1 and the locked StartButton
      // M0.
      Assert.Matches("> move 688 40\n[^>]*cursor CursorM1\n> move 448 320\n[^>]*cursor CursorM0\n", theOutput);
      Assert.Matches("> wait 1\n[^>]*cursor CursorM1\n> move 688 40\n[^>]*cursor CursorM0\n", theOutput);
      // The second click on cell 0 turns nothing, and after the resize 50 350 lies in the
      // 110-pixel left margin.
      Assert.Single(Regex.Matches(theOutput, "sound Card"));
   }

   [Fact]
   public void Job13_AnOpenDropdownListGuardsTheBoard() {
      string[] theOutput = Play("wait 2", "press StartButton", "wait 1", "open CardTypeDropdown", "click " + Cell(0), "show",
         "choose CardTypeDropdown 0", "click " + Cell(0)).Split("> choose");
      Assert.DoesNotContain("sound Card", theOutput[0]);
      Assert.Contains("GameCell_00 (99,520) sprite=CardsA@1666,356", theOutput[0]);
      Assert.Contains("sound Card", theOutput[1]);
   }
}
