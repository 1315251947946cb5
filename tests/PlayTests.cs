/*
 * Plays saved boards through the game process and checks merges, game over, theme clears, the
 * final clear and what a quit keeps. Outputs are split at each prompt, so screens[0] is the start
 * and screens[n] follows the n-th command. Boards use tile steps, with E for an empty cell. Moved
 * plays one command on a fresh saved board and reads the cells of its last screen.
 */
using System.Linq;
using Xunit;

public class PlayTests
{
	const int E = -1;

	[Fact]
	public void PlayUntilNoMoreMovesThenTheGameEndsWithTheBonusAndRestarts()
	{
		// a 256 (bonus 80) on a board with one hole; the move fills it and leaves no merge
		string data = GameRun.SavedBoard(500, 7, 3, 2, 3, 3, 2, 3, 2, 2, 3, 2, 3, 4, 5, 4, E);
		// Index 1 is the move that ends the game, 2 the box's OK and 3 the next move, which shows
		// the result. Index 4 restarts and 5 turns down the video.
		string[] screens = GameRun.Play(data, "right", "tap MsgBox OnBtnOK", "up", "tap PlayGameWindow OnRestart", "tap MsgBox OnBtnNo").Split("> ");
		Assert.Contains("[sound] Merge_", screens[1]);
		// The bottom row 32 64 32 slides right, and the new 2 takes the hole it leaves.
		Assert.Equal(new[] { "2", "32", "64", "32" }, GameRun.Cells(screens[1]).Skip(12));
		Assert.Contains("[MsgBox] No more moves!", screens[1]);
		// The best score is 580: the 500 saved plus the 256's bonus of 80.
		Assert.Contains("[PlayGameWindow] 500 | 580 | 0 | 580\n", screens[3]);
		Assert.Contains("[effect] FireWork", screens[3]);
		Assert.DoesNotContain("[MainMenuWindow]", screens[3]);
		Assert.Contains("[ad] interstitial", screens[4]);
		Assert.Contains("[MsgBox] Watch a video", screens[4]);
		Assert.Equal(2, GameRun.Cells(screens[5]).Count(c => c != "."));
		Assert.Contains("[PlayGameWindow] 0 | 580 |", screens[5]);

		// the finished game leaves no board to continue; the best score stays
		string next = GameRun.Play(data);
		Assert.Equal(2, GameRun.Cells(next).Count(c => c != "."));
		Assert.Contains("[PlayGameWindow] 0 | 580 |", next);
	}

	[Fact]
	public void MakingTheTopTileClearsTheThemeAndStartsTheNext()
	{
		string data = GameRun.SavedBoard(500, 6, 6, E, E, E, E, E, E, E, E, E, E, E, E, E, E);
		// The first tap comes before any clear, so its control is missing and the board is
		// unchanged. The two 128s at the top left then merge into the theme's top tile.
		string[] screens = GameRun.Play(data, "tap PlayGameWindow OnBtnNewThemaStart", "left", "tap PlayGameWindow OnBtnNewThemaStart").Split("> ");
		// no clear screen yet: its button is not shown
		Assert.StartsWith("tap PlayGameWindow OnBtnNewThemaStart\nno control PlayGameWindow OnBtnNewThemaStart\n", screens[1]);
		Assert.Equal(GameRun.Cells(screens[0]), GameRun.Cells(screens[1]));
		// Dropping the first screen shifts the indices: screens[1] is now the left move and
		// screens[2] the second tap.
		screens = screens.Skip(1).ToArray();
		Assert.Equal("256", GameRun.Cells(screens[1])[0]);
		Assert.Contains("[PlayGameWindow] 660 | 0 | 0 | Theme 'Flower' complete!", screens[1]);
		Assert.Contains("[MainMenuWindow] Flower | 8/8", screens[1]);
		Assert.Contains("[ad] interstitial", screens[2]);
		Assert.Contains("[MainMenuWindow] Black Bear | 2/9", screens[2]);
		Assert.Equal(2, GameRun.Cells(screens[2]).Count(c => c != "."));
	}

	[Fact]
	public void ClearingTheLastThemeShowsTheFinalClearReportsTheAchievementAndPlaysOn()
	{
		string data = GameRun.SavedBoard(500, 13, 13, E, E, E, E, E, E, E, E, E, E, E, E, E, E);
		var users = new UserDataManager();
		users.LoadData();
		// SavedBoard left Host.DataPath on this folder, so the last theme (index 10) is selected
		// and opened in the same save.
		users.userSaveData.SelectThemaIdx = 10;
		users.userSaveDataThemaStep.OpenThemaStep[10] = 1;
		users.SaveAll();
		// Index 1 signs in and 2 shows the achievements. Index 3 merges the two top tiles and
		// clears the theme, 4 continues into the theme list and 5 shows the achievement at 100%.
		string[] screens = GameRun.Play(data, "tap PlayGameWindow OnBtnGPG", "tap PlayGameWindow OnBtnGPGAchievment", "left",
			"tap PlayGameWindow OnBtnContinueChallenge", "tap PlayGameWindow OnBtnGPGAchievment").Split("> ");
		Assert.Contains("[PlayGameWindow] 20500 | 0 | 0 | Theme 'Dessert' complete!\n", screens[3]);
		Assert.Contains("[ThemaWindow]", screens[4]);
		Assert.Contains("[achievements] achievementThema11clear: 100%", screens[5]);
		// the service keeps what was reported: the next start shows it too
		screens = GameRun.Play(data, "tap PlayGameWindow OnBtnGPG", "tap PlayGameWindow OnBtnGPGAchievment").Split("> ");
		Assert.Contains("[achievements] achievementThema11clear: 100%", screens[2]);
	}

	[Fact]
	public void QuittingKeepsTheBoardScoreAndUndoHistoryForTheNextStart()
	{
		string data = GameRun.SavedBoard(100, 2, 2, E, E, E, E, E, E, E, E, E, E, E, E, E, E);
		// The left move merges the two 8s, and the down move moves again before the quit. The next
		// start must show the board after down, and one undo must bring back the board after left,
		// with 4 undos left.
		string[] first = GameRun.Play(data, "left", "down", "quit").Split("> ");
		string[] next = GameRun.Play(data, "tap PlayGameWindow OnUseItemRestore").Split("> ");
		Assert.Equal(GameRun.Cells(first[2]), GameRun.Cells(next[0]));
		Assert.Contains("[PlayGameWindow] 110 |", next[0]);
		Assert.Equal(GameRun.Cells(first[1]), GameRun.Cells(next[1]));
		Assert.Contains("| 4 | 5 | 5", next[1]);
	}

	[Fact]
	public void EachDirectionMergesEveryTileOnceNearestTheEdgeFirst()
	{
		int[] rows = { 0, 0, 0, E, 1, 0, 0, E, E, E, E, E, E, E, E, E };
		// Transposes the board, so the two test rows become the first two columns and up and down
		// act on the same lines as left and right.
		int[] columns = Enumerable.Range(0, 16).Select(i => rows[i % 4 * 4 + i / 4]).ToArray();
		// 2 2 2 merges the pair nearest the edge; 4 2 2 gives 4 4, not 8
		Assert.Equal(new[] { "4", "2", "4", "4" }, Pick(Moved(rows, "left"), 0, 1, 4, 5));
		Assert.Equal(new[] { "2", "4", "4", "4" }, Pick(Moved(rows, "right"), 2, 3, 6, 7));
		Assert.Equal(new[] { "4", "2", "4", "4" }, Pick(Moved(columns, "up"), 0, 4, 1, 5));
		Assert.Equal(new[] { "2", "4", "4", "4" }, Pick(Moved(columns, "down"), 8, 12, 9, 13));
	}

	[Fact]
	public void TheTopTileOfTheThemeDoesNotMerge()
	{
		// The row is 256 256 128 128. The 128s merge, but the two 256s, the Flower theme's top
		// tile, stay apart; the fourth tile is the new one.
		string[] cells = Moved(new[] { 7, 7, 6, 6, E, E, E, E, E, E, E, E, E, E, E, E }, "left");
		Assert.Equal(new[] { "256", "256", "256" }, cells.Take(3));
		Assert.Equal(4, cells.Count(c => c != "."));
	}

	static string[] Moved(int[] cells, string move) => GameRun.Cells(GameRun.LastScreen(GameRun.Play(GameRun.SavedBoard(0, cells), move)));

	static string[] Pick(string[] cells, params int[] at) => at.Select(i => cells[i]).ToArray();
}
