/*
 * Runs the game as a separate process through GameRun and checks the printed screens for the
 * rewarded video and its wait, the balloon, the back key, the pause popup and push messages. The
 * other tests build CWindowManager, UserDataManager and CBalloon objects in this process and check
 * them directly. Step splits a run's output at each prompt, so index 0 is the starting screen and
 * index n follows the n-th command. AfterTutorial puts the two tutorial taps first, so a test's
 * own commands start at index 3.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdBackTests
{
	static readonly string[] Tutorial = { "tap TutorialWindow OnBtnNext", "tap TutorialWindow OnBtnOK" };

	static string[] AfterTutorial(params string[] commands)
	{
		var all = new List<string>(Tutorial);
		all.AddRange(commands);
		return all.ToArray();
	}

	/// <summary>What the index-th command printed, with the screen after it (0: the start).</summary>
	static string Step(string output, int index) => output.Split("\n> ")[index];

	[Fact]
	public void TheMenuVideoGivesCoinsThenWaitsAndTheBalloonGivesAnItem()
	{
		string output = GameRun.Play(GameRun.NewFolder(), AfterTutorial("tap MainMenuWindow OnBtnAdvertisement",
			"tap MsgBoxCash OnBtnOK", "tap MainMenuWindow OnBtnAdvertisement", "tap MsgBox OnBtnOK",
			"wait 180", "tap Balloon OnBtnClick", "tap MsgBox OnBtnYes", "tap MsgBoxCash OnBtnOK"));
		Assert.Contains("[ad] rewarded video", Step(output, 3));
		// Reads the coin count from the reward box line, then expects the play window's third
		// field to show it. The expected line at index 4 shows that a new folder starts with 0
		// score, 0 best and 5 of each item.
		int coins = int.Parse(Regex.Match(Step(output, 3), @"\[MsgBoxCash\] You got coins! \| (\d+)").Groups[1].Value);
		Assert.InRange(coins, 10, 200);
		Assert.Contains("[PlayGameWindow] 0 | 0 | " + coins + " | 5 | 5 | 5", Step(output, 4));
		// Index 5 is the second video tap, which gets the wait message instead of a video.
		Assert.Contains("[MsgBox] The next video is available in 180 s.", Step(output, 5));
		Assert.Contains("[MsgBoxCash] You got an item! | 1", Step(output, 9));
		// Index 10 follows the OK after the balloon's reward: coins are unchanged and one item
		// field has become 6.
		Assert.Matches(@"\[PlayGameWindow\] 0 \| 0 \| " + coins + @" \| .*\b6\b", Step(output, 10));

		// a saved video time that no longer parses (another locale's form) keeps the progress and frees the video
		string data = GameRun.NewFolder(), kept = Host.DataPath;
		// The UserDataManager below saves under Host.DataPath, so the path is pointed at the new
		// folder here and set back before the run.
		Host.DataPath = data;
		var user = new UserDataManager();
		user.LoadData();
		user.userSaveData.Coin = 300;
		user.userSaveData.IsTutorialComplete = true;
		user.userSaveData.ADrewardVideoTime = "31.13.2026 25:61";
		user.SaveAll();
		Host.DataPath = kept;
		// The tutorial is marked done, so this run needs no tutorial taps: index 0 is the start
		// and index 1 is the video tap.
		output = GameRun.Play(data, "tap MainMenuWindow OnBtnAdvertisement");
		Assert.Contains("[PlayGameWindow] 0 | 0 | 300 | 5 | 5 | 5", Step(output, 0));
		Assert.Contains("[ad] rewarded video", Step(output, 1));
	}

	[Fact]
	public void BackClosesTheTopWindowThenAsksAtTheBoardAndYesQuits()
	{
		string data = GameRun.NewFolder();
		// Index 3 opens the options, 4 the language list and 5 taps OnSelectKOR, which brings up
		// the confirm box. The backs at 6, 7 and 8 close the box, then the option window, then ask
		// to quit at the board. Index 9 answers No, 10 moves left, 11 asks again and 12 quits.
		string output = GameRun.Play(data, AfterTutorial("tap MainMenuWindow OnBtnOption", "tap OptionWindow OnLanguage",
			"tap OptionWindow OnSelectKOR", "back", "back", "back", "tap MsgBox OnBtnNo", "left", "back", "tap MsgBox OnBtnYes"));
		Assert.Contains("[MsgBox] Change the language?", Step(output, 5));
		Assert.DoesNotContain("[MsgBox]", Step(output, 6));
		Assert.Contains("[OptionWindow]", Step(output, 6));
		Assert.DoesNotContain("[OptionWindow]", Step(output, 7));
		Assert.Contains("[ad] banner Bottom shown", Step(output, 8));
		Assert.Contains("[MsgBox] Do you want to quit the game?", Step(output, 8));
		Assert.Contains("[ad] banner Bottom hidden", Step(output, 9));
		Assert.DoesNotContain("[MsgBox]", Step(output, 9));
		Assert.Contains("[sound] Merge_1", Step(output, 10));
		// After the Yes, only the hidden banner is printed: the process shows no further screen.
		Assert.EndsWith("> tap MsgBox OnBtnYes\n[ad] banner Bottom hidden\n", output);
		// Takes the board rows shown at the second quit prompt, after the left move. A fresh run
		// on the same folder must show the same rows, so quitting keeps the board.
		string board = Regex.Match(Step(output, 11), "(board \\|.*\n)+").Value;
		Assert.Contains(board, GameRun.Play(data, "show"));
	}

	[Fact]
	public void ComingBackShowsTheAdPopupButNotAfterAVideo()
	{
		// Index 3 is pause, 4 resume, 5 the popup's OK and 6 the menu video. Coming back from that
		// video must not bring the popup back.
		string output = GameRun.Play(GameRun.NewFolder(), AfterTutorial("pause", "resume", "tap ADWindow OnBtnOK",
			"tap MainMenuWindow OnBtnAdvertisement"));
		Assert.DoesNotContain("[ADWindow]", Step(output, 3));
		Assert.Contains("[ADWindow]", Step(output, 4));
		Assert.Contains("[ad] banner Bottom shown", Step(output, 4));
		Assert.DoesNotContain("[ADWindow]", Step(output, 5));
		Assert.Contains("[ad] banner Bottom hidden", Step(output, 5));
		Assert.Contains("[ad] rewarded video", Step(output, 6));
		Assert.DoesNotContain("[ADWindow]", Step(output, 6));
	}

	[Fact]
	public void APushMessageShowsInABox()
	{
		// The push text is a title and a body split at the bar. The title goes into the box's
		// heading line, and the body is shown with its OK button.
		string output = GameRun.Play(GameRun.NewFolder(), AfterTutorial("push Sale|Coins are cheaper today"));
		Assert.Contains("[MsgBox] Received a new message: Sale", GameRun.LastScreen(output));
		Assert.Contains("Coins are cheaper today {BtnOK}", GameRun.LastScreen(output));
	}

	/// <summary>A window that notes when the back key reaches it.</summary>
	class BackProbe : CWindow
	{
		/// <summary>
		/// Every probe and every test run share this list, so the test clears it before building
		/// the windows.
		/// </summary>
		public static readonly List<string> Backs = new List<string>();
		protected override void InitWindow() { }
		public override bool AndroidBackBtn() { Backs.Add(name); return true; }
	}

	/// <summary>
	/// A probe's name is its GameObject's name, and that is what Backs records.
	/// </summary>
	static CWindow Probe(string name) => new GameObject(name).AddComponent<BackProbe>();

	[Fact]
	public void BackTakesThePopupsOverTheTopWindowNewestFirstThenTheWindowsAndSkipsAClosedPopup()
	{
		BackProbe.Backs.Clear();
		var windows = new CWindowManager();
		windows.AddDisplayWindow(EWINDOW_ID.ShopWindow, Probe("shop"));
		windows.AddDisplayWindow(EWINDOW_ID.ThemaStepWindow, Probe("steps"));
		windows.AddDisplayPopup(EWINDOW_ID.OptionWindow, Probe("option"));
		windows.AddDisplayPopup(EWINDOW_ID.MsgBox, Probe("box"));
		windows.AddDisplayPopup(EWINDOW_ID.ADWindow, Probe("ad"));

		// the option popup closes by itself from under the newer popups: it is taken out, not backed
		Assert.True(windows.PopDisplayStack(false, EWINDOW_ID.OptionWindow));
		// Four backs reach ad, box, steps and shop in turn, and each returns false. The fifth
		// comes after all four are backed, returns true and reaches no probe.
		Assert.False(windows.PopDisplayStack(true));
		Assert.False(windows.PopDisplayStack(true));
		Assert.False(windows.PopDisplayStack(true));
		Assert.False(windows.PopDisplayStack(true));
		Assert.True(windows.PopDisplayStack(true));
		Assert.Equal(new[] { "ad", "box", "steps", "shop" }, BackProbe.Backs);
	}

	[Fact]
	public void TheRewardTimerOfAVideoOutlivesARestart()
	{
		Host.DataPath = GameRun.NewFolder();
		var user = new UserDataManager();
		user.LoadData();
		// Starts the post-video wait and saves it. A second manager loading from the same
		// Host.DataPath folder must still find the video unavailable.
		user.SetLastADrewardVideoTimer();

		var restarted = new UserDataManager();
		restarted.LoadData();
		Assert.False(restarted.IsRewardVideo);
	}

	[Fact]
	public void TheBalloonFlies180SecondsAfterTheLastAndFromTheFourthEveryThirdIsGold()
	{
		// Builds the parts CBalloon uses: an inactive child that carries the sprite and the
		// animation, and a 10-second flight clip.
		var balloon = new GameObject("Balloon").AddComponent<CBalloon>();
		var move = new GameObject("Move");
		move.transform.parent = balloon.transform;
		move.SetActive(false);
		move.AddComponent<UISprite>().spriteName = "balloon";
		balloon.m_SprBalloon = move.GetComponent<UISprite>();
		balloon.m_Animation = move.AddComponent<Animation>();
		balloon.m_Animation.clip = new AnimationClip { name = "balloon_move", length = 10 };

		var flights = new List<string>();
		balloon.Play();
		// Each round lasts 190 s. After 179 s the balloon must still be grounded, and 2 s later it
		// must be flying. The last 9 s run past the end of the 10-second clip, so each round
		// measures the next flight from the end of the previous one.
		for (int i = 0; i < 7; i++)
		{
			Host.Run(179);
			Assert.False(move.activeSelf);
			Host.Run(2);
			Assert.True(move.activeSelf);
			flights.Add(balloon.m_SprBalloon.spriteName);
			Host.Run(9);
		}
		// Flights 4 and 7 are gold: the fourth, then every third after it.
		Assert.Equal(new[] { "balloon", "balloon", "balloon", "balloon_gold", "balloon", "balloon", "balloon_gold" }, flights);
		Object.Destroy(balloon.gameObject);
	}
}
