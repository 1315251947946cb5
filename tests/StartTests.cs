using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartShowsTheBoardWithTwoTilesAndTheTutorialThenAMoveAddsATile()
	{
		string output = GameRun.Play(GameRun.NewFolder(), "tap TutorialWindow OnBtnNext", "tap TutorialWindow OnBtnOK", "left");
		string[] screens = output.Split("=== screen");
		Assert.Contains("[TutorialWindow]", screens[1]);
		Assert.Contains("[MainMenuWindow]", screens[1]);
		Assert.Contains("[ThemaWindow]", screens[1]);
		Assert.Equal(2, Tiles(screens[1]));
		Assert.DoesNotContain("[TutorialWindow]", screens[3]);
		Assert.Equal(3, Tiles(screens[4]));
	}

	[Fact]
	public void AMergeAddsTheScoreOfTheStepMade()
	{
		string data = GameRun.SavedBoard(100, 2, 2, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1);
		string screen = GameRun.LastScreen(GameRun.Play(data, "left"));
		Assert.Contains("board |    16", screen);
		Assert.Contains("[PlayGameWindow] 110 |", screen);
	}


	static int Tiles(string screen) => GameRun.Cells(screen).Count(c => c != ".");
}
