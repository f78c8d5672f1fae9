/*
 * Builds the game's whole scene in code, wires its components to one another, then drives the
 * frame loop from commands read one per line on standard input. BuildScene must finish before
 * Engine.Begin wakes the active objects. Each command then advances a fixed number of frames
 * through Run. IsWellFormed checks every line against itsForms before Command acts on it, and an
 * ill-formed or unknown line only prints the usage. Controls are found by name through Usable,
 * which refuses any a player could not reach now, and Show prints what the window holds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the game's scene in code as the engine's scene would, then runs the engine
/// stand-in's frames on the commands typed one a line (see README.md). An optional seed as the
/// one argument makes a run repeatable.
/// </summary>
public static class Program
{
   /// <summary>
   /// Shared by every dropdown's list template, so it must be assigned before the first
   /// MakeDropdown call reads it.
   /// </summary>
   private static DropdownGuardAction itsDropdownGuard;

   public static void Main(string[] theArguments) {
      // int.Parse throws on a seed that is not a whole number, so a bad argument ends the run
      // before anything is built; without one the tick count makes each run differ.
      Random.InitState(theArguments.Length > 0 ? int.Parse(theArguments[0]) : System.Environment.TickCount);
      // Set before the scene exists because the camera's point conversions divide by Screen.width
      // and Screen.height, which must not be zero when the first frame runs.
      Screen.SetResolution(896, 640, false);
      BuildScene();
      // Objects built inactive, such as the guards, the banner and the help, are left asleep here
      // and are woken only when they first become active.
      Engine.Begin();
      string theLine;
      // Reading stops at the end of input or once the game has quit; a blank line splits to no
      // words and only prints the usage.
      while (!Engine.isQuitting && (theLine = System.Console.ReadLine()) != null) {
         Command(theLine.Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
      }
   }

   private static void BuildScene() {
      // Only an active object tagged MainCamera is found by Camera.main, which Show uses to place
      // objects in the window.
      GameObject theCamera = Make("Main Camera", null, 0f, 0f, -10f);
      theCamera.tag = "MainCamera";
      theCamera.AddComponent<Camera>().orthographicSize = 3.2f;
      theCamera.AddComponent<ScreenManagerCamera>();
      GameObject theScreenCamera = Make("Screen Camera", null, 0f, 0f, -10f);
      theScreenCamera.AddComponent<Camera>();
      theScreenCamera.AddComponent<ScreenManager>().itsStandardSize = new Vector2Int(896, 640);

      GameObject theCell = Make("GameCell", null, 0f, 0f);
      theCell.AddComponent<SpriteRenderer>();
      theCell.AddComponent<BoxCollider2D>().size = new Vector2(0.59f, 0.81f);
      theCell.AddComponent<MouseClickReceiver>();
      theCell.AddComponent<GameCellController>();
      // Taken out of the scene list, so the cell is never woken, drawn by Show or hit by the point
      // cast itself; the master holds it as the template for its cells.
      Engine.Prefab(theCell);

      GameObject theMasterObject = Make("GameMaster", null, 0f, 0f);
      GameMasterController theMaster = theMasterObject.AddComponent<GameMasterController>();
      MouseClickDispatcher theDispatcher = theMasterObject.AddComponent<MouseClickDispatcher>();
      CardSpriteProvider theSpriteProvider = theMasterObject.AddComponent<CardSpriteProvider>();
      UiSpriteSetup theSpriteSetup = theMasterObject.AddComponent<UiSpriteSetup>();
      MouseCursorManager theCursor = theMasterObject.AddComponent<MouseCursorManager>();
      theMaster.itsGameCellPrefab = theCell;
      theSpriteProvider.itsCardTextures = new[] { Blank("CardsA"), Blank("CardsB") };
      theCursor.itsCursorM = new[] { Blank("CursorM0"), Blank("CursorM1") };
      theCursor.itsCursorW = new[] { Blank("CursorW0"), Blank("CursorW1") };
      theCursor.itsHotspot = new[] { new Vector2(0f, 0f), new Vector2(8f, 0f) };
      theDispatcher.itsMouseCursorManager = theCursor;

      // Depth decides which box a click lands on, since the point cast takes the lowest z: list
      // templates at -4 come first, then the dropdown guard at -3, the help at -2, the field guard
      // at -1, the cells at 0 and this backdrop at 1.
      GameObject theBackDrop = Make("BackDrop", null, 0f, 0f, 1f);
      theBackDrop.AddComponent<SpriteRenderer>();
      theBackDrop.AddComponent<BackDropManager>().itsSpriteProvider = theSpriteProvider;
      theMaster.itsFieldGuard = Guard("FieldGuard", -1f);
      // Made before any dropdown because MakeDropdown hands this guard to each template's trigger.
      itsDropdownGuard = Guard("DropdownGuard", -3f).AddComponent<DropdownGuardAction>();

      theMaster.itsBanner = Make("Banner", null, 0f, 0f, -0.5f);
      theMaster.itsBanner.SetActive(false);
      BannerAction theBanner = theMaster.itsBanner.AddComponent<BannerAction>();
      theBanner.itsVersionText = Data("version.txt");
      // MakeText takes its z from the parent, so the text stays at the banner's depth of -0.5.
      theBanner.itsTextField = MakeText("BannerText", theMaster.itsBanner.transform, 0f, 0f);

      theMaster.itsHelp = Guard("Help", -2f);
      Transform theHelpPanel = Make("HelpPanel", theMaster.itsHelp.transform, 0f, 0f, -2f).transform;
      HelpManager theHelp = theHelpPanel.gameObject.AddComponent<HelpManager>();
      theHelp.itsHelpDisplay = MakeText("HelpText", theHelpPanel, 0f, 0.4f);
      theHelp.itsJokerDisplay = Make("JokerDisplay", theHelpPanel, -3.4f, 1.6f);
      Make("JokerImage", theHelp.itsJokerDisplay.transform, -3.4f, 1.6f).AddComponent<Image>();
      MakeButton("CloseButton", theHelpPanel, 3.8f, 2f, theHelp.CloseHelp);
      // Pages are the help*.txt files in the data folder sorted by full path as strings, so help10
      // would come before help2; GetFiles throws if the folder is missing.
      theHelp.itsHelpText = Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "data"), "help*.txt").OrderBy(thePath => thePath)
         .Select(thePath => new TextAsset(File.ReadAllText(thePath))).ToArray();
      // Both arrays are sized from the page count, so index ix of each belongs to page ix.
      theHelp.itsPageButton = new Button[theHelp.itsHelpText.Length];
      theHelp.itsPageMark = new Image[theHelp.itsHelpText.Length];
      for (int ix = 0; ix < theHelp.itsHelpText.Length; ++ix) {
         // A copy per pass is needed because the lambda would otherwise capture the loop variable
         // and every button would see its final value.
         int thePage = ix;
         // Buttons step 0.6 to the right from -0.6, so three pages sit at -0.6, 0 and 0.6, each
         // with its mark 0.3 lower.
         theHelp.itsPageButton[ix] = MakeButton("PageButton" + ix, theHelpPanel, -0.6f + ix * 0.6f, -1.9f, () => theHelp.MovePage(thePage));
         theHelp.itsPageMark[ix] = Make("PageMark" + ix, theHelpPanel, -0.6f + ix * 0.6f, -2.2f).AddComponent<Image>();
      }

      GameObject theConsoleObject = Make("MainConsole", null, 0f, -2.8f);
      ConsoleManager theConsole = theConsoleObject.AddComponent<ConsoleManager>();
      CardTypeSelector theCardType = theConsoleObject.AddComponent<CardTypeSelector>();
      AudioVolumeSettingSd theVolumeSetting = theConsoleObject.AddComponent<AudioVolumeSettingSd>();
      AudioVolumeManager theVolume = theConsoleObject.AddComponent<AudioVolumeManager>();
      theConsoleObject.AddComponent<LoopAudio>();
      // The source needs a clip because AudioSource.Play and Stop write the clip's name.
      theConsoleObject.AddComponent<AudioSource>().clip = new AudioClip { name = "VolumeTest" };
      ScreenSizeSelectorDd theSizeSelector = theConsoleObject.AddComponent<ScreenSizeSelectorDd>();
      theVolume.itsPrefsKey = "UserPrefs_Volume";
      // The default of 700 lies inside the slider's range, from 0 up to the maximum of 1000 set
      // below.
      theVolume.itsDefaultPosition = 700;
      theCardType.itsSpriteProvider = theSpriteProvider;
      theCardType.itsDropdown = MakeDropdown("CardTypeDropdown", theConsoleObject.transform, -3.7f, theCardType.CardTypeChanged, "Cards A", "Cards B");
      theVolumeSetting.itsAudioVolumeSlider = Make("VolumeSlider", theConsoleObject.transform, -2.4f, -2.8f).AddComponent<Slider>();
      theVolumeSetting.itsAudioVolumeSlider.maxValue = 1000f;
      // Starts non-interactable like every dropdown MakeDropdown makes, so Usable refuses it until
      // something makes it interactable.
      theVolumeSetting.itsAudioVolumeSlider.interactable = false;
      theVolumeSetting.itsAudioVolumeSlider.onValueChanged.AddListener(theVolumeSetting.ChangeAudioVolume);
      theVolumeSetting.itsAudioVolumeDisplay = MakeText("VolumeDisplay", theConsoleObject.transform, -1.7f, -2.8f);
      theSizeSelector.itsWindowSizeDropdown = MakeDropdown("WindowSizeDropdown", theConsoleObject.transform, -0.8f, theSizeSelector.ResizeWindow, "896×640", "1344×960", "Full Screen");
      theSizeSelector.itsFitWindowButton = MakeButton("FitButton", theConsoleObject.transform, 0.2f, -2.8f, theSizeSelector.FitWindow);
      theSizeSelector.itsFitWindowButton.interactable = false;
      // Its own handler checks whether resizing is open, and nothing in the game switches it.
      MakeButton("ResetButton", theConsoleObject.transform, 0.7f, -2.8f, theSizeSelector.ResetWindow);
      theConsole.itsStartButton = MakeConsoleButton("StartButton", theConsoleObject.transform, 2.4f, theMaster.CommandStart);
      theConsole.itsHelpButton = MakeConsoleButton("HelpButton", theConsoleObject.transform, 3f, theMaster.CommandHelp);
      theConsole.itsQuitButton = MakeConsoleButton("QuitButton", theConsoleObject.transform, 3.6f, theMaster.CommandQuit);

      GameObject theSubConsoleObject = Make("SubConsole", null, 0f, 2.8f);
      SubConsoleManager theSubConsole = theSubConsoleObject.AddComponent<SubConsoleManager>();
      theSubConsole.itsPlayerCountDropdown = MakeDropdown("PlayerCountDropdown", theSubConsoleObject.transform, -3.9f, theSubConsole.PlayerCountChanged, "1", "2", "3", "4", "5");
      theSubConsole.itsPlayerPanel = new GameObject[5];
      theSubConsole.itsPlayerTypeDropdown = new Dropdown[5];
      theSubConsole.itsPlayerScoreText = new Text[5];
      // A dropdown's listener receives only the chosen index, so each player's dropdown is tied to
      // its own handler by its position in this array.
      System.Action<int>[] theTypeChanged = { theSubConsole.Player0Changed, theSubConsole.Player1Changed, theSubConsole.Player2Changed, theSubConsole.Player3Changed, theSubConsole.Player4Changed };
      for (int ix = 0; ix < 5; ++ix) {
         // Panels are 1.5 apart from -2.9, so panel 4 sits at 3.1; its type dropdown is 0.3 to the
         // left and its score 0.5 to the right.
         float theX = -2.9f + ix * 1.5f;
         theSubConsole.itsPlayerPanel[ix] = Make("PlayerPanel" + ix, theSubConsoleObject.transform, theX, 2.8f);
         theSubConsole.itsPlayerPanel[ix].AddComponent<Image>();
         theSubConsole.itsPlayerTypeDropdown[ix] = MakeDropdown("PlayerType" + ix, theSubConsole.itsPlayerPanel[ix].transform, theX - 0.3f, theTypeChanged[ix], "Person", "Computer 0", "Computer 1", "Computer 2", "Computer 3", "Computer 4");
         theSubConsole.itsPlayerScoreText[ix] = MakeText("PlayerScore" + ix, theSubConsole.itsPlayerPanel[ix].transform, theX + 0.5f, 2.8f);
      }
      theConsole.itsSubConsole = theSubConsole;
      theMaster.itsConsole = theConsole;
      theMaster.itsSubConsole = theSubConsole;
      theSpriteSetup.itsMainConsole = theConsoleObject.transform;
      theSpriteSetup.itsHelpPanel = theHelpPanel;

      GameObject theAudioObject = Make("AudioClipPlayer", null, 0f, 0f);
      theAudioObject.AddComponent<AudioSource>();
      AudioClipPlayer theAudio = theAudioObject.AddComponent<AudioClipPlayer>();
      theAudio.itsStartClip = new AudioClip { name = "Start" };
      theAudio.itsEndClip = new AudioClip { name = "End" };
      theAudio.itsCardClip = new AudioClip { name = "Card" };
      theAudio.itsHitClip = new AudioClip { name = "Hit" };
      theAudio.itsFailClip = new AudioClip { name = "Fail" };
      theAudio.itsStartVolume = theAudio.itsEndVolume = theAudio.itsCardVolume = theAudio.itsHitVolume = theAudio.itsFailVolume = 1f;
   }

   /// <summary>
   /// Callers pass world coordinates; the default z of 0 puts an object in the plane of the cells.
   /// </summary>
   private static GameObject Make(string theName, Transform theParent, float theX, float theY, float theZ = 0f) {
      GameObject theObject = new GameObject(theName);
      theObject.transform.position = new Vector3(theX, theY, theZ);
      theObject.transform.parent = theParent;
      return(theObject);
   }

   private static Texture2D Blank(string theName) {
      // The name matters: Sprite.Create builds each sprite's name from it, and cursor lines print
      // it.
      return(new Texture2D(2048, 1024) { name = theName });
   }

   private static TextAsset Data(string theFileName) {
      // Read from the data folder beside the program, not from the working folder where
      // PlayerPrefs keeps its file.
      return(new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", theFileName))));
   }

   /// <summary>
   /// An inactive box over the board, in front of the cards, with nothing to receive a click.
   /// </summary>
   private static GameObject Guard(string theName, float theZ) {
      GameObject theGuard = Make(theName, null, 0f, 0f, theZ);
      // The point cast skips inactive objects, so this box catches clicks in front of the cards
      // only while the guard is active.
      theGuard.AddComponent<BoxCollider2D>().size = new Vector2(8.96f, 4.9f);
      theGuard.SetActive(false);
      return(theGuard);
   }

   private static Text MakeText(string theName, Transform theParent, float theX, float theY) {
      // The text shares its parent's depth, so it never sits in front of or behind the panel it
      // belongs to.
      return(Make(theName, theParent, theX, theY, theParent.position.z).AddComponent<Text>());
   }

   private static Button MakeButton(string theName, Transform theParent, float theX, float theY, System.Action theAction) {
      GameObject theObject = Make(theName, theParent, theX, theY, theParent.position.z);
      theObject.AddComponent<Image>();
      Button theButton = theObject.AddComponent<Button>();
      theButton.onClick.AddListener(theAction);
      return(theButton);
   }

   private static UiButtonSwitcher MakeConsoleButton(string theName, Transform theParent, float theX, System.Action theAction) {
      // Console buttons share the console's row, taking its y.
      Button theButton = MakeButton(theName, theParent, theX, theParent.position.y, theAction);
      theButton.interactable = false;
      theButton.gameObject.AddComponent<MouseClickReceiver>();
      // The box lets a click at the button's spot reach its receiver through the point cast,
      // whereas the press command calls onClick directly.
      theButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
      UiButtonSwitcher theSwitcher = theButton.gameObject.AddComponent<UiButtonSwitcher>();
      theSwitcher.itsOnCursor = 1;
      return(theSwitcher);
   }

   /// <summary>
   /// A dropdown whose inactive list template holds the trigger of the dropdown guard.
   /// </summary>
   private static Dropdown MakeDropdown(string theName, Transform theParent, float theX, System.Action<int> theAction, params string[] theOptions) {
      GameObject theObject = Make(theName, theParent, theX, theParent.position.y, theParent.position.z);
      Dropdown theDropdown = theObject.AddComponent<Dropdown>();
      theDropdown.interactable = false;
      theDropdown.AddOptions(theOptions.ToList());
      theDropdown.onValueChanged.AddListener(theAction);
      // The template sits 0.5 below its dropdown at z -4, in front of every guard, so a click on
      // the open list lands on it.
      GameObject theTemplate = Make("Template", theObject.transform, theX, theParent.position.y - 0.5f, -4f);
      theTemplate.AddComponent<DropdownGuardTrigger>().itsHost = itsDropdownGuard;
      theTemplate.SetActive(false);
      theDropdown.template = theTemplate.transform;
      return(theDropdown);
   }

   /// <summary>
   /// The words that each command needs after its own: a name (S), a whole number (I), a mouse button 0 to 2 (B) or a number (F).
   /// </summary>
   private static readonly Dictionary<string, string> itsForms = new Dictionary<string, string> {
      ["wait"] = "F", ["move"] = "FF", ["click"] = "FFB", ["press"] = "S", ["open"] = "S", ["choose"] = "SI", ["slide"] = "SF", ["resize"] = "II", ["show"] = ""
   };

   /// <summary>
   /// Whether the command has the words it needs; click's button may be left out.
   /// </summary>
   private static bool IsWellFormed(string[] theWords) {
      // An unknown word gets the empty form, which passes, so the switch in Command falls to its
      // usage line.
      string theForm = theWords.Length > 0 ? itsForms.GetValueOrDefault(theWords[0], "") : "";
      // Each form letter checks the word after it; a missing word passes only for click's third
      // letter. For "click 100 200" both F words parse and the absent B passes; "click 100 200 3"
      // fails because 3 is outside 0 to 2; "wait" alone fails. Extra words are never checked.
      return(theForm.Select((theKind, ix) => ix + 1 >= theWords.Length ? theWords[0] == "click" && ix == 2
         : theKind == 'S' || (theKind == 'F' ? float.TryParse(theWords[ix + 1], out _)
         : int.TryParse(theWords[ix + 1], out int theWhole) && (theKind == 'I' || theWhole is >= 0 and <= 2))).All(isGood => isGood));
   }

   private static void Command(string[] theWords) {
      System.Console.WriteLine("> " + string.Join(" ", theWords));
      // A line that fails the check switches on null and reaches the usage line.
      switch (IsWellFormed(theWords) ? theWords.FirstOrDefault() : null) {
      case "wait":
         // Seconds become frames at 60 a second, rounded: 0.5 gives 30, 0.01 gives 1, and a
         // negative time runs none.
         Run((int)System.Math.Round(float.Parse(theWords[1]) * 60f));
         break;
      case "move":
         Input.mousePosition = new Vector3(float.Parse(theWords[1]), float.Parse(theWords[2]), 0f);
         Run(1);
         break;
      case "click":
         // Mouse button 0 unless a third number is given.
         int theButton = theWords.Length > 3 ? int.Parse(theWords[3]) : 0;
         Input.mousePosition = new Vector3(float.Parse(theWords[1]), float.Parse(theWords[2]), 0f);
         // The press counts as down only in the next frame, so the first Run sees it both down and
         // held, and the second sees the release.
         Input.SetMouseButton(theButton, true);
         Run(1);
         Input.SetMouseButton(theButton, false);
         Run(1);
         break;
      case "press":
         // Press needs no mouse position or point cast; it fires the button as long as Usable
         // allows it.
         if (Usable(theWords[1]) is Button thePressed) {
            thePressed.onClick.Invoke();
            Run(1);
         }
         break;
      case "open":
      case "choose":
         // For choose, an index outside the options does nothing and prints nothing; open only
         // shows the list and leaves it open.
         if (Usable(theWords[1]) is Dropdown theDropdown && (theWords[0] == "open" || int.Parse(theWords[2]) is int theChoice && theChoice >= 0 && theChoice < theDropdown.options.Count)) {
            theDropdown.Show();
            Run(1);
            if (theWords[0] == "choose") {
               // The value changes only after the list has been open for a frame, so the choice is
               // made from an open list.
               theDropdown.value = int.Parse(theWords[2]);
               theDropdown.Hide();
               // The list goes at the end of a frame, and its guard with the next one.
               Run(2);
            }
         }
         break;
      case "slide":
         if (Usable(theWords[1]) is Slider theSlider) {
            // Button 0 is held across the change, so the frame before it sees a fresh press and
            // the frame after sees the release, with the mouse where it was.
            Input.SetMouseButton(0, true);
            Run(1);
            theSlider.value = float.Parse(theWords[2]);
            Run(1);
            Input.SetMouseButton(0, false);
            Run(1);
         }
         break;
      case "resize":
         // Always windowed; full screen comes only through the game's own controls.
         Screen.SetResolution(int.Parse(theWords[1]), int.Parse(theWords[2]), false);
         Run(1);
         break;
      case "show":
         Show();
         break;
      default:
         System.Console.WriteLine("commands: wait S, move X Y, click X Y [B], press NAME, open NAME, choose NAME I, slide NAME V, resize W H, show");
         break;
      }
   }

   private static void Run(int theFrames) {
      // Stops as soon as the game quits, so the rest of a long wait is skipped.
      for (int ix = 0; ix < theFrames && !Engine.isQuitting; ++ix) {
         Engine.Frame();
      }
   }

   /// <summary>
   /// The control of that name, where a person could use it now.
   /// </summary>
   private static Selectable Usable(string theName) {
      // The first match in creation order wins where two objects share a name.
      GameObject theObject = Engine.Objects.FirstOrDefault(theFound => theFound.name == theName);
      Selectable theControl = theObject ? theObject.GetComponent<Selectable>() : null;
      // A control is refused when missing, when it or any parent is inactive, or when it is not
      // interactable.
      if (theControl && theObject.activeInHierarchy && theControl.interactable) {
         return(theControl);
      }
      System.Console.WriteLine(theName + " cannot be used now");
      return(null);
   }

   /// <summary>
   /// What the window shows: a line for each active object with a sprite, text, image or control.
   /// </summary>
   private static void Show() {
      // A copy is taken so the scene list can change while lines are written.
      foreach (GameObject theObject in Engine.Objects.Where(theFound => theFound.activeInHierarchy).ToList()) {
         var theLine = new List<string>();
         if (theObject.GetComponent<SpriteRenderer>() is SpriteRenderer theRenderer) {
            theLine.Add("sprite=" + Name(theRenderer.sprite));
         }
         if (theObject.GetComponent<Image>() is Image theImage) {
            theLine.Add("image=" + Name(theImage.sprite) + " color=" + theImage.color);
         }
         if (theObject.GetComponent<Text>() is Text theText) {
            theLine.Add("text=\"" + theText.text.Replace("\n", "\\n") + "\"");
         }
         // Dropdowns and sliders are controls too, so their lines also carry interactable.
         if (theObject.GetComponent<Selectable>() is Selectable theControl) {
            theLine.Add("interactable=" + theControl.interactable);
         }
         if (theObject.GetComponent<Dropdown>() is Dropdown theDropdown) {
            theLine.Add("value=" + theDropdown.value + " options=" + string.Join("|", theDropdown.options.Select(theOption => theOption.text)));
         }
         if (theObject.GetComponent<Slider>() is Slider theSlider) {
            theLine.Add("value=" + theSlider.value);
         }
         if (theLine.Count > 0) {
            // With the camera at the origin, orthographic size 3.2, a full rect and an 896 by 640
            // window, the half width is 4.48, so MainConsole at (0, -2.8) prints as (448,40).
            Vector3 thePixel = Camera.main.WorldToScreenPoint(theObject.transform.position);
            System.Console.WriteLine(theObject.name + " (" + System.Math.Round(thePixel.x) + "," + System.Math.Round(thePixel.y) + ") " + string.Join(" ", theLine));
         }
      }
      // The view is the main camera's rect, the part of the window it draws into.
      System.Console.WriteLine("window " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed")
         + " view=(" + Camera.main.rect.x + "," + Camera.main.rect.y + "," + Camera.main.rect.width + "," + Camera.main.rect.height + ")"
         + " cursor=" + Name(Cursor.current) + " volume=" + AudioListener.volume.ToString("0.0000"));
   }

   private static string Name(Object theObject) {
      // Returns none where there is no sprite, cursor or object to name.
      return(theObject ? theObject.name : "none");
   }
}
