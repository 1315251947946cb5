/*
 * Covers a first start from a new data folder, and a reload of the tables done the way the login
 * does it, which must run its completion callback.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartShowsTheBoardWithTwoTilesAndTheTutorialThenAMoveAddsATile()
	{
		string output = GameRun.Play(GameRun.NewFolder(), "tap TutorialWindow OnBtnNext", "tap TutorialWindow OnBtnOK", "left");
		// Splitting on the screen marker leaves the text before the first screen at index 0. Index
		// 1 is the start, and each later index follows one command.
		string[] screens = output.Split("=== screen");
		Assert.Contains("[TutorialWindow]", screens[1]);
		Assert.Contains("[MainMenuWindow]", screens[1]);
		Assert.Contains("[ThemaWindow]", screens[1]);
		Assert.Equal(2, Tiles(screens[1]));
		Assert.DoesNotContain("[TutorialWindow]", screens[3]);
		Assert.Equal(3, Tiles(screens[4]));
	}

	[Fact]
	public void LoadingTheTablesAgainAsTheLoginDoesSignalsTheEndWithTheSameThemes()
	{
		GameRun.BootInProcess();
		bool done = false;
		Global.DataMgr.LoadAssetDynamicText_All();
		Global.DataMgr.LoadAsset(() => done = true);
		UnityEngine.Host.Run(1f);
		Assert.True(done);
		Assert.Equal(11, Global.DataMgr.ThemaMax);
	}

	/// <summary>
	/// Counts the cells other than ".", which marks an empty cell.
	/// </summary>
	static int Tiles(string screen) => GameRun.Cells(screen).Count(c => c != ".");
}
