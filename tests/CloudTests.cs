/*
 * Checks cloud save and load, the achievements and leaderboard views, and the public reset, revert
 * and back-to-login calls, mostly by running the game as a process with a data folder and a cloud
 * folder. Device and Cloud build those folders in this process beforehand. Device writes saved
 * progress through UserDataManager, and Cloud copies that progress from PlayerPrefs into a
 * CloudServices store. Both repoint the process-wide Host.DataPath and leave it there. Outputs are
 * split at each prompt, so index 0 is the starting screen and index n follows the n-th command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>Cloud save and load, achievements and leaderboards, and the public calls (back to login,
/// reset, cloud revert); their rules.</summary>
public class CloudTests
{
	[Fact]
	public void CloudSaveOnOneDeviceThenLoadOnAnother()
	{
		string cloud = GameRun.NewFolder();
		// Device has already finished the tutorial, so the commands act at once: 1 opens the
		// options, 2 saves to the cloud and 3 confirms.
		string[] a = GameRun.PlayWith("--data " + Device(1000, 0, 0) + " --cloud " + cloud,
			"tap MainMenuWindow OnBtnOption", "tap OptionWindow OnSaveCloud", "tap MsgBox OnBtnYes").Split("> ");
		Assert.Contains("[MsgBox] Your data has been synced with the cloud. {BtnOK}", a[3]);

		// A second device with a new folder but the same cloud starts from the defaults, loads
		// from the cloud and waits a second. At index 4 it shows the first device's coins, best
		// score and items.
		string[] b = GameRun.PlayWith("--data " + GameRun.NewFolder() + " --cloud " + cloud,
			"tap MainMenuWindow OnBtnOption", "tap OptionWindow OnLoadCloud", "tap MsgBox OnBtnYes", "wait 1").Split("> ");
		Assert.Contains("[PlayGameWindow] 0 | 0 | 0 | 5 | 5 | 5", b[0]);
		Assert.Contains("[MsgBox] The cloud data has been applied. {BtnOK}", b[4]);
		Assert.Contains("[PlayGameWindow] 0 | 500 | 1000 | 7 | 8 | 9", b[4]);
	}

	[Fact]
	public void AchievementsAndTheLeaderboardShowWhatWasReported()
	{
		// Device(1000, 0, 0) opens only theme 0, with a best score of 500 there. Index 1 signs in,
		// 2 shows the achievements and 3 shows the first theme's leaderboard.
		string[] screens = GameRun.Play(Device(1000, 0, 0), "tap PlayGameWindow OnBtnGPG",
			"tap PlayGameWindow OnBtnGPGAchievment", "tap PlayGameWindow OnBtnLeadboard").Split("> ");
		// First time: signed in, the best score reported, then the achievements view.
		Assert.Contains("[achievements] achievementThema1clear: 0%", screens[2]);
		Assert.Contains("[leaderboard] leaderboardThema1scoreranking: 500", screens[3]);
		// with no best score to report yet, the first press shows the view too
		screens = GameRun.Play(GameRun.NewFolder(), "tap PlayGameWindow OnBtnGPG", "tap PlayGameWindow OnBtnLeadboard").Split("> ");
		// The stub prints a dash for a leaderboard that holds no score.
		Assert.Contains("[leaderboard] leaderboardThema1scoreranking: -", screens[2]);
	}

	[Fact]
	public void ResetRestartsAPlayableGameRevertTakesTheCloudsDataAndBackToLoginStartsAgain()
	{
		// Both folders are built before the run: the local progress has 50 coins and the cloud's
		// has 1000. Index 1 resets to defaults, 2 moves, 3 reverts to the cloud, 4 closes the box,
		// 5 returns to login and 6 starts again.
		string[] screens = GameRun.PlayWith("--data " + Device(50, 0, 0) + " --cloud " + Cloud(Device(1000, 0, 0)),
			"tap UserDataManager ClearData", "left", "tap UserDataManager RevertCloudData", "tap MsgBox OnBtnOK",
			"tap CGameManager BackToLogin", "tap LoginWindow OnGameStartBtnClick").Split("> ");
		Assert.Contains("[PlayGameWindow] 0 | 500 | 50 | 7 | 8 | 9", screens[0]);
		Assert.Contains("[PlayGameWindow] 0 | 0 | 0 | 5 | 5 | 5", screens[1]);
		Assert.Contains("[MainMenuWindow] Flower | 2/8", screens[1]);
		// The board changes after the left move, which shows that the reset game still plays.
		Assert.NotEqual(GameRun.Rows(screens[1]), GameRun.Rows(screens[2]));
		Assert.Contains("[PlayGameWindow] 0 | 500 | 1000 | 7 | 8 | 9", screens[3]);
		Assert.Contains("[MsgBox] Your data has been synced with the cloud. {BtnOK}", screens[3]);
		Assert.Contains("[LoginWindow]", screens[5]);
		Assert.DoesNotContain("board |", screens[5]);
		Assert.DoesNotContain("[PlayGameWindow]", screens[5]);
		// Starting again from login brings back the reverted progress.
		Assert.Contains("[PlayGameWindow] 0 | 500 | 1000 | 7 | 8 | 9", screens[6]);
	}

	[Fact]
	public void ACloudInitialSyncRightAfterASaveKeepsTheLocalData()
	{
		// The cloud holds another device's data; this device saves first, the initial sync comes after.
		string cloud = Cloud(Device(1000, 0, 0));
		// Index 3 is the save's answer. The 2 s wait at index 4 lets the initial sync arrive, and
		// the local 50 coins must stay.
		string[] screens = GameRun.PlayWith("--data " + Device(50, 0, 0) + " --cloud " + cloud,
			"tap MainMenuWindow OnBtnOption", "tap OptionWindow OnSaveCloud", "tap MsgBox OnBtnYes", "wait 2").Split("> ");
		Assert.Contains("[MsgBox] Your data has been synced with the cloud.", screens[3]);
		Assert.DoesNotContain("The cloud data has been applied.", screens[4]);
		Assert.Contains("[PlayGameWindow] 0 | 500 | 50 | 7 | 8 | 9", screens[4]);
	}

	[Fact]
	public void LoadedDataWhoseThemesLackTheSelectedOneFallBackToThemeZero()
	{
		string cloud = Cloud(Device(1000, 0, 0));
		// The local progress selects theme 2, with themes 0 to 2 open, while the cloud's progress
		// opens only theme 0. After loading it, the menu must show theme 0's name instead of theme
		// 2's.
		string[] screens = GameRun.PlayWith("--data " + Device(50, 2, 0, 1, 2) + " --cloud " + cloud,
			"tap MainMenuWindow OnBtnOption", "tap OptionWindow OnLoadCloud", "tap MsgBox OnBtnYes", "wait 1",
			"tap MsgBox OnBtnOK", "tap OptionWindow OnWindowClose").Split("> ");
		Assert.Contains("[MainMenuWindow] French Bulldog |", screens[0]);
		Assert.Contains("The cloud data has been applied.", screens[4]);
		Assert.Contains("[MainMenuWindow] Flower |", screens[6]);
	}

	[Fact]
	public void TheLeaderboardCallbackWaitsForEveryThemesReport()
	{
		// Runs inside this process, which later in-process tests share. It therefore saves the
		// data folder, best scores, console writer and sign-in state, and puts each back in the
		// finally block.
		GameRun.BootInProcess();
		string data = Host.DataPath;
		UserSaveData save = Global.userDataMgr.userSaveData;
		Dictionary<int, int> kept = save.BestScores;
		LocalUser user = NPBinding.GameServices.LocalUser;
		bool signedIn = user.IsAuthenticated;
		var shown = new StringWriter();
		TextWriter console = Console.Out;
		int calls = 0;
		try
		{
			// Switches to a fresh data folder before reporting. The stub keeps the higher of a
			// stored and a reported score, so a higher score left from earlier would change the
			// output.
			Host.DataPath = GameRun.NewFolder();
			save.BestScores = new Dictionary<int, int> { [0] = 300, [4] = 700 };
			user.Authenticate(null);
			Console.SetOut(shown);
			// The callback shows the leaderboards for themes 0 and 4. A single call with both
			// scores printed means it ran once, after both reports were stored.
			Global.GameServiceMgr.CheckLeaderboard(() =>
			{
				calls++;
				foreach (string id in new[] { "leaderboardThema1scoreranking", "leaderboardThema5scoreranking" })
					NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(id, eLeaderboardTimeScope.ALL_TIME, null);
			});
		}
		finally
		{
			Console.SetOut(console);
			Host.DataPath = data;
			save.BestScores = kept;
			// IsAuthenticated has a private setter, so reflection restores the earlier sign-in
			// state.
			typeof(LocalUser).GetProperty(nameof(LocalUser.IsAuthenticated)).SetValue(user, signedIn);
		}
		Assert.Equal(1, calls);
		Assert.Contains("leaderboardThema1scoreranking: 300", shown.ToString());
		Assert.Contains("leaderboardThema5scoreranking: 700", shown.ToString());
	}

	/// <summary>A data folder whose saved progress has these coins, selected theme and open themes,
	/// 7/8/9 items, a best score of 500 in theme 0, the tutorial done.</summary>
	static string Device(int coin, int theme, params int[] openThemes)
	{
		string data = GameRun.NewFolder();
		// Repoints Host.DataPath at the new folder and leaves it there, so the UserDataManager
		// below saves into it.
		Host.DataPath = data;
		var user = new UserDataManager();
		user.LoadData();
		user.userSaveData.Coin = coin;
		user.userSaveData.SelectThemaIdx = theme;
		user.userSaveData.IsTutorialComplete = true;
		user.userSaveData.BestScores[0] = 500;
		user.userSaveData.Items[EITEM_TYPE.Undo] = 7;
		user.userSaveData.Items[EITEM_TYPE.Upgrade] = 8;
		user.userSaveData.Items[EITEM_TYPE.Clean] = 9;
		foreach (int t in openThemes)
			user.userSaveDataThemaStep.OpenThemaStep[t] = 3;
		user.SaveAll();
		return data;
	}

	/// <summary>A cloud that holds the saved progress of that data folder, as its cloud save leaves it.</summary>
	static string Cloud(string data)
	{
		// Set first, because the PlayerPrefs reads below must take the progress that Device saved
		// in this folder.
		Host.DataPath = data;
		string cloud = GameRun.NewFolder();
		// Points CloudServices at the new cloud folder only while this store writes, then clears
		// the path again at the end.
		CloudServices.StorePath = cloud;
		var store = new CloudServices();
		store.Initialise();
		store.SetString(UserDataManager.SaveKeyNameCloud, PlayerPrefs.GetString(UserDataManager.SaveKeyName));
		store.SetString(UserDataManager.SaveKeyNameThemaStepCloud, PlayerPrefs.GetString(UserDataManager.SaveKeyNameThemaStep));
		store.Synchronise();
		CloudServices.StorePath = null;
		return cloud;
	}
}
