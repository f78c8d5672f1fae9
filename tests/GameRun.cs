using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Runs the example as a person would: a process of its own (the game's static state belongs to
/// one process) in a folder of its own (so the prefs start empty), fed typed commands, with the
/// seed 5; what it printed comes back.
/// </summary>
public static class GameRun
{
   private static readonly string itsExample = Path.Combine(System.AppContext.BaseDirectory.Replace("/tests/bin/", "/example/bin/"), "Example.dll");

   public static string NewFolder() => Directory.CreateTempSubdirectory("cardgame").FullName;

   public static string Play(params string[] theCommands) => PlayIn(NewFolder(), theCommands);

   public static string PlayIn(string theFolder, params string[] theCommands) {
      var theStart = new ProcessStartInfo("dotnet", "\"" + itsExample + "\" 5") {
         RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = theFolder
      };
      using Process theProcess = Process.Start(theStart);
      theProcess.StandardInput.Write(string.Join("\n", theCommands) + "\n");
      theProcess.StandardInput.Close();
      string theOutput = theProcess.StandardOutput.ReadToEnd();
      theProcess.WaitForExit();
      Assert.Equal(0, theProcess.ExitCode);
      return(theOutput);
   }

   /// <summary>
   /// What the show command printed, the first show being 0.
   /// </summary>
   public static string Show(string theOutput, int theIndex) {
      return(theOutput.Split("> show\n")[theIndex + 1].Split("\n> ")[0]);
   }

   /// <summary>
   /// The window pixel of a cell at the base size: rows of 11, 10, 11, 10 and 11 cells.
   /// </summary>
   public static string Cell(int theIndex) {
      int[] theRowStart = { 0, 11, 21, 32, 42 };
      int theRow = theRowStart.Count(theStart => theStart <= theIndex) - 1;
      return((98.5 + 35 * (theRow % 2) + 70 * (theIndex - theRowStart[theRow])) + " " + (520.5 - 100 * theRow));
   }

   /// <summary>
   /// Counts the cells that show this sprite: "none", a face, or the back "CardsA@1666,356".
   /// </summary>
   public static int Cells(string theShow, string theSprite) {
      return(theShow.Split('\n').Count(theLine => theLine.StartsWith("GameCell_") && theLine.EndsWith(" sprite=" + theSprite)));
   }
}
