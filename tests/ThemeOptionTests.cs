/*
 * GameRun.Play runs a list of commands, and its output is split on the "> " prompt: entry 0 is the
 * first screen and entry n follows the n-th command. SavedBoard builds a data folder from a
 * leading value and 16 cells, where -1 is empty and a cell holds a tile index (for example 6 is
 * 128 and 7 is 256). The remaining tests boot in process and call UserSaveDataThemaStep, PanMgr
 * and SGameOption directly.
 */
using UnityEngine;
using Xunit;

/// <summary>The theme list, the theme steps and the options; their rules.</summary>
public class ThemeOptionTests
{
	[Fact]
	public void ThemeListLocksUnopenedThemesAndChangesToAnOpenedOneAfterAsking()
	{
		// Two 128s make Flower's top tile: the clear opens Black Bear.
		string data = GameRun.SavedBoard(100, 6, 6, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1);
		// The commands are numbered from 1, so screens[4] follows the tap on the locked third cell
		// and screens[7] follows the Yes.
		string[] screens = GameRun.Play(data, "left", "tap PlayGameWindow OnBtnContinueChallenge",
			"tap ThemaWindow OnBtnSelectThema", "tap ThemaCell OnBtnSelect 3", "back", "tap ThemaCell OnBtnSelect 2",
			"tap MsgBox OnBtnYes", "tap MsgBox OnBtnNo", "back").Split("> ");
		Assert.Contains("[ThemaWindow] Flower | Black Bear | French Bulldog", screens[0]);
		Assert.Contains("complete!", screens[1]);
		Assert.Contains("[MsgBox] This theme is locked.", screens[4]);
		Assert.Contains("[MsgBox] Change to this theme?", screens[6]);
		Assert.Contains("[MainMenuWindow] Black Bear | 2/9", screens[7]);
		Assert.Contains("[MsgBox] Watch a video to start with a bonus tile", screens[7]);
		// After No to the video offer, the new board holds no 256 from the old game.
		Assert.DoesNotContain("256", screens[8]);
		// The new game closed the tab (CThemaWindow.OpenUI): the back key now asks to quit.
		Assert.Contains("[MsgBox] Do you want to quit the game?", screens[9]);
	}

	[Fact]
	public void ThemeStepsShowTheReachedStepAtEachOpeningAndMoveWithinTheTheme()
	{
		string data = GameRun.SavedBoard(100, 1, 1, 2, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1);
		// The saved row 4, 4, 8 merges left into 8, 8, which raises the reached step from 2 to 3.
		string[] screens = GameRun.Play(data, "tap PlayGameWindow OnBtnThemaStep", "back", "left",
			"tap MainMenuWindow OnBtnOpenThemaStep", "tap ThemaStepWindow OnBtnNext", "tap ThemaStepWindow OnBtnNext",
			"tap ThemaStepWindow OnBtnNext", "tap ThemaStepWindow OnBtnNext", "tap ThemaStepWindow OnBtnPrev",
			"tap ThemaStepWindow OnBtnClose").Split("> ");
		Assert.Contains("[ThemaStepWindow] Stages of 'Animal' | Flower | 2 / 8 | 2 | Step 1", screens[1]);
		// the back key closes the steps as their close button does: the theme tab is back
		Assert.DoesNotContain("[ThemaStepWindow]", screens[2]);
		Assert.Contains("[ThemaWindow]", screens[2]);
		// the board takes swipes again once the steps are closed
		Assert.Contains("[MainMenuWindow] Flower | 3/8", screens[3]);
		Assert.Contains("[ThemaStepWindow] Stages of 'Animal' | Flower | 3 / 8 | 4 | Step 2 | 8 | Step 3", screens[4]);
		// The third Next shows the last page, which ends at Step 8.
		Assert.Contains("3 / 8 | 32 | Step 5 | 64 | Step 6 | 128 | Step 7 | 256 | Step 8\n", screens[7]);
		// A fourth Next stays on that same page.
		Assert.Contains("3 / 8 | 32 | Step 5", screens[8]);
		// Prev moves the page back one step, from Step 5 to Step 4.
		Assert.Contains("3 / 8 | 16 | Step 4", screens[9]);
		Assert.DoesNotContain("[ThemaStepWindow]", screens[10]);
	}

	[Fact]
	public void AThemeChosenOnTheSameBoardClearsAtItsOwnTopTile()
	{
		GameRun.BootInProcess();
		// Sphynx (top 1024) and Flower (top 256) share the animal board; the list's choice resets the board so
		foreach (var (theme, top) in new[] { (4, 10), (0, 7) })
		{
			Global.userDataMgr.userSaveData.SelectThemaIdx = theme;
			// ResetModelAll reads the selected theme, so clearNumIndex becomes 10 for theme 4 and
			// 7 for theme 0.
			Global.PanMgr.ResetModelAll();
			Assert.Equal(top, Global.PanMgr.clearNumIndex);
		}
	}

	[Fact]
	public void OptionsSwitchSoundAndMusicOpenMailTermsAndPolicyAndTheChosenLanguageSpeaksAtTheNextStart()
	{
		string data = GameRun.NewFolder();
		string[] screens = GameRun.Play(data, "tap MainMenuWindow OnBtnOption", "left",
			"tap OptionWindow OnSEOnOff", "tap OptionWindow OnBGMOnOff", "tap OptionWindow OnInquiry", "tap OptionWindow OnService",
			"back", "tap OptionWindow OnPolicy", "tap PrivacyPolicyWindow OnBtnClose", "tap OptionWindow OnLanguage",
			"tap OptionWindow OnSelectGER", "tap MsgBox OnBtnYes", "show").Split("> ");
		Assert.Contains("[OptionWindow] Sound effects: ON | Music: ON", screens[1]);
		Assert.DoesNotContain("[MainMenuWindow]", screens[1]);
		// The left swipe with the options open leaves the board rows unchanged.
		Assert.Equal(GameRun.Rows(screens[1]), GameRun.Rows(screens[2]));
		Assert.Contains("[OptionWindow] Sound effects: OFF | Music: ON", screens[3]);
		Assert.Contains("[OptionWindow] Sound effects: OFF | Music: OFF", screens[4]);
		Assert.Contains("[url] mailto:", screens[5]);
		Assert.Contains("[TermsOfServiceWindow] Terms of Service", screens[6]);
		Assert.DoesNotContain("[TermsOfServiceWindow]", screens[7]);
		Assert.Contains("[PrivacyPolicyWindow] Privacy Policy", screens[8]);
		Assert.DoesNotContain("[PrivacyPolicyWindow]", screens[9]);
		Assert.Contains("[MsgBox] Change the language?", screens[11]);
		// Yes ends the run, so the final show command never gets a prompt and the output has 13
		// entries.
		Assert.Equal("tap MsgBox OnBtnYes\n", screens[12]);
		Assert.Equal(13, screens.Length);

		// The same data folder is played again, so the saved German and the sound settings apply
		// from the start.
		screens = GameRun.Play(data, "tap MainMenuWindow OnBtnOption", "tap OptionWindow OnWindowClose", "left").Split("> ");
		Assert.DoesNotContain("[sound]", screens[0]);
		Assert.Contains("[ThemaWindow] Blume |", screens[0]);
		Assert.Contains("[OptionWindow] Soundeffekte: AUS | Musik: AUS", screens[1]);
		Assert.Contains("[MainMenuWindow]", screens[2]);
		// Once the options close, the left swipe moves the board again.
		Assert.NotEqual(GameRun.Rows(screens[2]), GameRun.Rows(screens[3]));
	}

	[Fact]
	public void OnlyTheNextThemeOpensAndOnlyOnce()
	{
		GameRun.BootInProcess();
		var steps = new UserSaveDataThemaStep();
		steps.InitFirstData();
		// Clearing theme 0 opens theme 1 only and returns true the first time.
		Assert.True(steps.CheckOpenThema(0));
		Assert.True(steps.IsOpenThema(1));
		Assert.False(steps.IsOpenThema(2));
		// A second clear of the same theme opens nothing, and the last theme has no next theme to
		// open.
		Assert.False(steps.CheckOpenThema(0));
		Assert.False(steps.CheckOpenThema(Global.DataMgr.ThemaMax - 1));
		// Two entries remain, theme 0 and the one it opened.
		Assert.Equal(2, steps.OpenThemaStep.Count);
	}

	[Fact]
	public void ThemeStepsRiseAndNeverFall()
	{
		GameRun.BootInProcess();
		var steps = new UserSaveDataThemaStep();
		steps.InitFirstData();
		steps.CheckThemaStep(0, 4);
		Assert.Equal(4, steps.OpenThemaStep[0]);
		// A lower step than the one already saved is ignored.
		steps.CheckThemaStep(0, 2);
		Assert.Equal(4, steps.OpenThemaStep[0]);
	}

	[Fact]
	public void DefaultLanguageFollowsTheSystemUnlessAChoiceIsSaved()
	{
		Host.DataPath = GameRun.NewFolder();
		Host.SystemLanguage = SystemLanguage.French;
		try
		{
			var option = new SGameOption();
			option.LoadData();
			// With no saved choice, the system language is used both for the option and for
			// GlobalLocal.SelectLanguage.
			Assert.Equal((int)ELANGUAGE_TYPE.fra, option.Language);
			Assert.Equal(ELANGUAGE_TYPE.fra, GlobalLocal.SelectLanguage);
			option.Language = (int)ELANGUAGE_TYPE.jpn;
			option.SaveLanguage();
			var again = new SGameOption();
			// The second instance finds the saved Japanese and uses it instead of the system's
			// French.
			again.LoadData();
			Assert.Equal(ELANGUAGE_TYPE.jpn, GlobalLocal.SelectLanguage);
		}
		finally
		{
			// The system language is restored for the tests that follow.
			Host.SystemLanguage = SystemLanguage.English;
		}
	}
}
