/*
 * Checks the undo, clean and upgrade items and the shop, mostly by running the game on a prepared
 * data folder and comparing its printed screens. Outputs are split at each screen header, so s[1]
 * is the starting screen and s[n + 1] the screen after the n-th command. Items is the play
 * window's line for a folder with no score, best or coins, and each assertion supplies the undo,
 * upgrade and clean counts. Cell values are tile steps: 0 is 2, 1 is 4, 2 is 8 and so on, with -1
 * for an empty cell.
 */
using System.Linq;
using Xunit;

public class ItemShopTests
{
	const string Items = "[PlayGameWindow] 0 | 0 | 0 | ";

	[Fact]
	public void UndoPutsBackTheBoardBeforeTheMoveAndWithNoneLeftOpensTheShop()
	{
		// 8 at the top left, 2s below it; one undo item left (written the way the game saves it)
		string data = WithUndoItems(1, 2, -1, -1, -1, 0, -1, -1, -1, -1, -1, -1, -1, 0, -1, -1, -1);
		// s[2] follows right, s[3] down, s[4] the first undo and s[5] the second. Undo must bring
		// back the board after right, and with no undo left the shop opens.
		string[] s = GameRun.Play(data, "right", "down", "tap PlayGameWindow OnUseItemRestore", "tap PlayGameWindow OnUseItemRestore").Split("=== screen");
		Assert.Equal(GameRun.Rows(s[2]), GameRun.Rows(s[4]));
		Assert.NotEqual(GameRun.Rows(s[3]), GameRun.Rows(s[4]));
		Assert.Contains(Items + "0 | 5 | 5", s[4]);
		Assert.Contains("[ShopWindow]", s[5]);
	}

	[Fact]
	public void CleanRemovesEveryTwoAndFourAndThePlayGoesOn()
	{
		// The board has an 8 at the top left, a 2 and a 4 below it, and a 2 at the bottom right.
		string[] s = GameRun.Play(GameRun.SavedBoard(0, 2, -1, -1, -1, 0, -1, -1, -1, 1, -1, -1, -1, -1, -1, -1, 0),
			"tap PlayGameWindow OnUseItemClean", "down").Split("=== screen");
		// Only the 8 remains and no new tile appears; the down move then takes it to the bottom
		// row.
		Assert.Equal(new[] { "8 . . .", ". . . .", ". . . .", ". . . ." }, GameRun.Rows(s[2]));
		Assert.Contains(Items + "5 | 5 | 4", s[2]);
		Assert.StartsWith("8 ", GameRun.Rows(s[3])[3]);
	}

	[Fact]
	public void TheShopSaysWhenCoinsAreShortAndTheStoreAnswersUnpaid()
	{
		// A new folder has no coins, so buying undo is refused. The coin pack also fails while
		// Billing.Paid stays false, and the counts stay at 5 throughout.
		string[] s = GameRun.Play(GameRun.NewFolder(), "tap MainMenuWindow OnBtnShop", "tap ShopWindow OnBtnItemUndo", "tap MsgBox OnBtnOK",
			"tap ShopWindow OnBtnCoin0", "tap MsgBox OnBtnOK", "tap ShopWindow OnBtnClose").Split("=== screen");
		Assert.Contains("[ShopWindow] $0.99 | $2.99 | $4.99", s[2]);
		Assert.Contains("[MsgBox] Not enough coins.", s[3]);
		Assert.Contains(Items + "5 | 5 | 5", s[3]);
		Assert.Contains("[MsgBox] The purchase failed.", s[5]);
		Assert.Contains(Items + "5 | 5 | 5", s[5]);
		Assert.DoesNotContain("[ShopWindow]", s[7]);
	}

	[Fact]
	public void UndoKeepsTheLastFiveBoardsOnly()
	{
		var backup = new CBackupPan();
		// Commits six boards whose top-left cell is 0 to 5. Only the last five are kept, so five
		// restores give 5, 4, 3, 2 and 1, and the sixth finds nothing and leaves the board at 1.
		for (int move = 0; move < 6; move++)
		{
			backup.CopyRestorePan(Board.Make(Cells(move)));
			backup.CommitRestorePan();
		}
		var board = Board.Make(Cells(-1));
		for (int move = 5; move >= 1; move--)
		{
			Assert.True(backup.RestorePan(board));
			Assert.Equal(move, board[0][0].numTableIdx);
		}
		Assert.False(backup.RestorePan(board));
		Assert.Equal(1, board[0][0].numTableIdx);
	}

	[Fact]
	public void UpgradeRaisesAPickedTileUpToTheThemeLimitButNotTheHighestAndCancelLeavesTheMode()
	{
		// Flower: steps up to 4 (32) may be raised. 128 and 64 are above it; 32 can go up.
		string[] s = GameRun.Play(GameRun.SavedBoard(0, 6, 5, 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1),
			"tap PlayGameWindow OnUseItemMagic", "pick 0 0", "pick 0 1", "pick 0 2").Split("=== screen");
		// s[3] picks the 128 and s[4] the 64; both are above the limit, so the row stays. s[5]
		// picks the 32, which becomes 64 and uses one upgrade.
		Assert.Equal("128 64 32 .", GameRun.Rows(s[4])[0]);
		Assert.Equal("128 64 64 .", GameRun.Rows(s[5])[0]);
		Assert.Contains(Items + "5 | 4 | 5", s[5]);
		// 16 is below the limit but the highest: it stays; the 8 goes up; after a cancel the 2 stays.
		s = GameRun.Play(GameRun.SavedBoard(0, 3, 2, 0, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1),
			"tap PlayGameWindow OnUseItemMagic", "pick 0 0", "pick 0 1", "tap PlayGameWindow OnUseItemMagic",
			"tap PlayGameWindow OnMagicCancel", "pick 0 2").Split("=== screen");
		// Picking the 16 leaves it as it is, while the 8 goes up to 16. After a second item tap
		// and a cancel, picking the 2 changes nothing, and the upgrade count stays at 4.
		Assert.Equal("16 8 2 .", GameRun.Rows(s[3])[0]);
		Assert.Equal("16 16 2 .", GameRun.Rows(s[4])[0]);
		Assert.Equal("16 16 2 .", GameRun.Rows(s[7])[0]);
		Assert.Contains(Items + "5 | 4 | 5", s[7]);
	}

	[Fact]
	public void CleanThatEmptiesTheBoardPlacesANewTile()
	{
		// Every tile is a 2 or a 4, so clean empties the board and exactly one new 2 or 4 appears.
		string[] s = GameRun.Play(GameRun.SavedBoard(0, 0, 1, 0, 1, -1, -1, -1, -1, 1, -1, -1, -1, -1, -1, -1, 0),
			"tap PlayGameWindow OnUseItemClean").Split("=== screen");
		var tiles = GameRun.Cells(s[2]).Where(c => c != ".").ToArray();
		Assert.Single(tiles);
		Assert.Contains(tiles[0], new[] { "2", "4" });
		Assert.Contains(Items + "5 | 5 | 4", s[2]);
	}

	[Fact]
	public void APaidCoinPackAddsCoinsThatBuyItems()
	{
		// Runs inside the shared booted game, so it checks only changes from the coins and undo
		// count found there. It puts Billing.Paid back in the finally block.
		GameRun.BootInProcess();
		UserSaveData save = Global.userDataMgr.userSaveData;
		int coins = save.Coin, undo = save.Items[EITEM_TYPE.Undo];
		VoxelBusters.NativePlugins.Billing.Paid = true;
		try
		{
			Program.Command("tap MainMenuWindow OnBtnShop");
			Program.Command("tap ShopWindow OnBtnCoin0");
			// The first pack adds 1500 coins; buying undo then costs the same 1500 and gives 5
			// undos.
			Assert.Equal(coins + 1500, save.Coin);
			Assert.Equal("1500", Global.WindowMgr.PopUp_Root.GetComponentInChildren<CMsgBoxCash>().m_Type1Count.text);
			Program.Command("tap MsgBoxCash OnBtnOK");
			Program.Command("tap ShopWindow OnBtnItemUndo");
			Assert.Equal(coins, save.Coin);
			Assert.Equal(undo + 5, save.Items[EITEM_TYPE.Undo]);
			var play = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
			Assert.Equal(coins.ToString(), play.mCoin.text);
			Assert.Equal((undo + 5).ToString(), play.mRestoreCount.text);
			var box = Global.WindowMgr.PopUp_Root.GetComponentInChildren<CMsgBoxCash>();
			Assert.Equal("5", box.m_Type1Count.text);
			Assert.Equal("icon_undo", box.m_Type1Icon.spriteName);
		}
		finally
		{
			VoxelBusters.NativePlugins.Billing.Paid = false;
		}
	}

	/// <summary>
	/// Builds a board whose only tile is at the top left; passing -1 gives an empty board.
	/// </summary>
	static int[] Cells(int first)
	{
		var cells = Enumerable.Repeat(-1, 16).ToArray();
		cells[0] = first;
		return cells;
	}

	/// <summary>
	/// SavedBoard leaves Host.DataPath on the new folder, so the manager below loads and saves the
	/// item count next to that board.
	/// </summary>
	static string WithUndoItems(int undo, params int[] cells)
	{
		string data = GameRun.SavedBoard(0, cells);
		var users = new UserDataManager();
		users.LoadData();
		users.userSaveData.Items[EITEM_TYPE.Undo] = undo;
		users.SaveAll();
		return data;
	}
}
