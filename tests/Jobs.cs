/*
 * Tests every job of the scenes as Host builds them, either in process through Host.Command or as
 * a separate dotnet process. Each test gets a new instance, so the constructor clears the
 * preferences in memory and the input and reopens the menu. Game opens a level with its
 * preferences set first. Start runs the program twice in one folder to check that progress written
 * at exit is read back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job through the scenes as the start builds them, driven by the start's own commands.
/// </summary>
public class Jobs {
	public Jobs ()
	{
		PlayerPrefs.DeleteAll ();
		Input.touches = new Touch[0];
		Input.mouseButton = false;
		Host.Begin ();
	}

	static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Host.Command (line);
	}

	static T Get<T> (string name)
	{
		return Host.Find (name).GetComponent<T> ();
	}

	static string Stars (string button)
	{
		return Host.Find (button).transform.FindChild ("Image").GetComponent<Image> ().sprite.name;
	}

	/// <summary>
	/// Opens level id with the tutorial already seen and the levels before it done.
	/// </summary>
	static gGame Game (int id)
	{
		PlayerPrefs.SetInt ("tutorial", 0);
		PlayerPrefs.SetInt ("pelevel", id - 1);
		Run ("click gMenu LoadLevels", "click gLevels LoadGame " + id);
		return Get<gGame> ("gGame");
	}

	/// <summary>
	/// Runs the start as its own program in dir and returns what it printed.
	/// </summary>
	static string Start (string dir, params string[] lines)
	{
		// The test assembly's location is run as a program. Closing its input makes ReadLine
		// return null, so Main ends and saves the preferences into dir.
		ProcessStartInfo info = new ProcessStartInfo ("dotnet", typeof (Host).Assembly.Location) { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
		using (Process p = Process.Start (info)) {
			p.StandardInput.Write (string.Join ("\n", lines) + "\n");
			p.StandardInput.Close ();
			string output = p.StandardOutput.ReadToEnd ();
			p.WaitForExit ();
			return output;
		}
	}

	[Fact]
	public void MenuOpensLevelSelectAndQuits ()
	{
		Run ("click gMenu LoadLevels");
		Assert.NotNull (Host.Find ("gLevels"));
		// Begin goes back to the menu. AppQuit is expected to set Host.quit through
		// Application.quitting.
		Host.Begin ();
		Run ("click gMenu AppQuit");
		Assert.True (Host.quit);
	}

	[Fact]
	public void LevelSelectShowsProgressSavedInAnEarlierRun ()
	{
		// A new temporary folder means the second run reads only the preferences file written by
		// the first run.
		string dir = Directory.CreateTempSubdirectory ().FullName;
		Start (dir, "click gMenu LoadLevels", "click gLevels LoadGame 1", "click gGame SetPause false", "wait 1", "click gGame AddScore 2");
		string shown = Start (dir, "click gMenu LoadLevels", "show");
		Assert.Contains ("btn1/Image on star3", shown);
		Assert.Contains ("btn2 on button", shown);
		Assert.Contains ("btn2/Image on star0", shown);
		Assert.Contains ("btn3 on blocked", shown);
		Assert.Contains ("btn3/Image on star4", shown);
		Assert.Contains ("btn3/Text off", shown);
	}

	[Fact]
	public void OpensOnlyAnOpenLevelAndGoesBackToMenu ()
	{
		PlayerPrefs.SetInt ("pelevel", 1);
		// With pelevel 1, level 3 is expected to be refused: the scene stays 1 and load stays off.
		// Sending LoadGame 2 directly bypasses Command, so load turns on but the game is built
		// only by the next command, "wait 0".
		Run ("click gMenu LoadLevels", "click gLevels LoadGame 3");
		Assert.Equal (1, Application.loadedLevel);
		Assert.False (Host.Find ("load").activeSelf);
		Host.Find ("gLevels").SendMessage ("LoadGame", 2);
		Assert.True (Host.Find ("load").activeSelf);
		Run ("wait 0");
		Assert.Equal (2, Get<gGame> ("gGame").GetLevel ());
		Run ("click gGame LoadLevelsMenu", "click gLevels LoadMenu");
		Assert.NotNull (Host.Find ("gMenu"));
	}

	[Fact]
	public void GameStartsWithTargetAndTutorialOnFirstFiveStarts ()
	{
		PlayerPrefs.SetInt ("pelevel", 2);
		Run ("click gMenu LoadLevels", "click gLevels LoadGame 3");
		// Each ReloadLevel is a new start of level 3. The score must read 0/6 every time, and the
		// tutorial and the pause are expected only on the first five starts.
		for (int start = 1; start <= 6; start++) {
			Assert.Equal ("Score: 0/6", Get<Text> ("textScore").text);
			Assert.Equal (start <= 5, Host.Find ("screenTut").activeSelf);
			Assert.Equal (start <= 5, Get<gGame> ("gGame").isPaused ());
			Run ("click gGame ReloadLevel");
		}
	}

	[Fact]
	public void CountdownRunsAndLosesOnce ()
	{
		Game (1);
		Run ("wait 1");
		Assert.Matches (@"^Time: 999\d:\d+$", Get<Text> ("textTime").text);
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		// 10100 seconds is 606000 frames. The console is captured to check that "losed level" is
		// printed only once.
		Run ("wait 10100");
		Assert.True (Host.Find ("screenLose").activeSelf);
		Assert.False (Host.Find ("screenGame").activeSelf);
		Assert.Single (Regex.Matches (log.ToString (), "losed level"));
	}

	[Fact]
	public void TargetWinsWithStarsAndOpensNextLevel ()
	{
		gGame game = Game (2);
		Run ("wait 1", "click gGame AddScore 3");
		Assert.Equal ("Score: 3/4", Get<Text> ("textScore").text);
		Assert.False (Host.Find ("screenWin").activeSelf);
		Run ("click gGame AddScore 1");
		Assert.True (Host.Find ("screenWin").activeSelf);
		Assert.True (game.isPaused ());
		Run ("click gGame LoadLevelsMenu");
		Assert.Equal ("star3", Stars ("btn2"));
		Assert.Equal ("star0", Stars ("btn3"));
	}

	[Fact]
	public void StarsFollowTimeLeftAndBestIsKept ()
	{
		gGame game = Game (1);
		// Each pair gives p_Time and the stars expected under lvl1: 9921 gives 3, 9920 and 9871
		// give 2, 9870 and 9801 give 1, and 9800 gives 0. Preferences are cleared each round so an
		// earlier best can't carry over.
		int[] time = { 9921, 9920, 9871, 9870, 9801, 9800 }, stars = { 3, 2, 2, 1, 1, 0 };
		for (int i = 0; i < time.Length; i++) {
			PlayerPrefs.DeleteAll ();
			game.p_Time = time[i];
			game.Win ();
			Assert.Equal (stars[i], PlayerPrefs.GetInt ("lvl1"));
		}
		// A 3-star win followed by a 0-star win must leave 3.
		game.p_Time = 9950;
		game.Win ();
		game.p_Time = 0;
		game.Win ();
		Assert.Equal (3, PlayerPrefs.GetInt ("lvl1"));
	}

	[Fact]
	public void PauseStopsTimerAndControlsAndLeavingUnpauses ()
	{
		gGame game = Game (1);
		Run ("wait 1", "click gGame SetPause true");
		string time = Get<Text> ("textTime").text;
		// The drag, the hold and the waiting while paused must leave the time text and the wheel
		// angle unchanged and nothing drawn.
		Run ("mouse 1700 300 down", "mouse 1750 300 down", "wait 1", "mouse 1750 300 up");
		Assert.Equal (time, Get<Text> ("textTime").text);
		Assert.Equal (0, Get<WheelControl> ("WheelControl").Angle);
		Assert.Empty (GUI.drawn);
		Run ("click gGame ReloadLevel");
		Assert.NotSame (game, Get<gGame> ("gGame"));
		Assert.False (Get<gGame> ("gGame").isPaused ());
		foreach (string leave in new[] { "LoadMenu", "LoadLevelsMenu" }) {
			Run ("click gGame SetPause true", "click gGame " + leave);
			Assert.NotNull (Host.Find ("gLevels"));
			Assert.Equal (1, Time.timeScale);
			Run ("click gLevels LoadGame 1");
		}
	}

	[Fact]
	public void GearFlipsOncePerHeldPress ()
	{
		Game (1);
		Transmission gear = Get<Transmission> ("Transmission");
		// Mouse (270, 100) is GUI point (270, 980), with y counted from the top. The test expects
		// moveUp false after each mouse press, the second coming a few frames after a release, and
		// true after a later touch press.
		Run ("wait 1", "mouse 270 100 down", "wait 0.5");
		Assert.False (gear.moveUp);
		Assert.Contains ("gear2 at (216, 864, 108, 216)", GUI.drawn);
		Run ("mouse 270 100 up", "wait 0.05", "mouse 270 100 down", "wait 0.5");
		Assert.False (gear.moveUp);
		Run ("mouse 270 100 up", "wait 1", "touch 270 100", "wait 0.5", "touch up");
		Assert.True (gear.moveUp);
	}

	[Fact]
	public void WheelTurnsByDragWithinMaxAngleAndEasesBack ()
	{
		Game (1);
		WheelControl wheel = Get<WheelControl> ("WheelControl");
		// A 10 pixel drag is expected to turn the wheel 50 degrees. The pivot (1704, 864) is the
		// centre of the drawn rect: 1488 + 432/2 and 648 + 432/2.
		Run ("mouse 1700 300 down", "mouse 1710 300 down");
		Assert.Equal (50, wheel.Angle);
		Assert.Contains ("wheel at (1488, 648, 432, 432) turned 50 about (1704, 864)", GUI.drawn);
		// A further 90 pixel move is held at maxAngle, which is 90.
		Run ("mouse 1800 300 down");
		Assert.Equal (90, wheel.Angle);
		Run ("mouse 1800 300 up", "wait 0.5");
		Assert.InRange (wheel.Angle, 1, 20);
		float angle = wheel.Angle;
		Run ("touch 1700 100", "touch 1700 110");
		Assert.Equal (angle + 10, wheel.Angle, 3);
	}

	[Fact]
	public void PressCountsOnlyFromOnTheControlAndTouchesOffItAreIgnored ()
	{
		Game (1);
		WheelControl wheel = Get<WheelControl> ("WheelControl");
		// The press begins off the wheel at GUI point (100, 180), so moving onto the wheel while
		// still holding it is expected to give only Hover.
		Run ("mouse 100 900 down", "mouse 1700 300 down");
		Assert.Equal (Control.MouseState.Hover, wheel.mouseState);
		Run ("mouse 1700 300 up", "mouse 1700 300 down");
		Assert.Equal (Control.MouseState.Down, wheel.mouseState);
		Run ("mouse 1700 300 down", "mouse 100 900 down");
		Assert.Equal (Control.MouseState.Stay, wheel.mouseState);
		Run ("mouse 100 900 up");
		Assert.Equal (Control.MouseState.Up, wheel.mouseState);
		// Without a button and with the pointer off the wheel, the next frame expects Out.
		Run ("wait 0.02");
		Assert.Equal (Control.MouseState.Out, wheel.mouseState);
		Run ("touch 100 900");
		Assert.False (wheel.hasTouches);
	}
}
