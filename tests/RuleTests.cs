/*
 * Drives the booted game directly: CheckEndGame is given boards built by Board.Make, and a second
 * swipe goes through the touch area while the first swipe's merge still runs, to check that the
 * merged row is left as the first swipe left it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void EndOfGameOnlyWhenAFullBoardHasNoMerge()
	{
		GameRun.BootInProcess();
		var backup = new CBackupPan();
		// Reading the values four to a row, this is a 0/1 checkerboard: it is full and no two
		// neighbours match, so the game is over.
		backup.CopyBackupPan(Board.Make(0, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, 0));
		Assert.True(backup.CheckEndGame(EDirection.All));
		// The last two values are now both 1, so one merge remains.
		backup.CopyBackupPan(Board.Make(0, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, 1));
		Assert.False(backup.CheckEndGame(EDirection.All));
		backup.CopyBackupPan(Board.Make(0, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, -1));
		Assert.False(backup.CheckEndGame(EDirection.Left));
		// the only move merges a pair at a column's end, leaving no tile to slide
		backup.CopyBackupPan(Board.Make(2, 1, 0, 1, 2, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, 0));
		Assert.False(backup.CheckEndGame(EDirection.Up));
	}

	[Fact]
	public void ASwipeThatOnlyMergesHoldsTheNextSwipeUntilItsTurnEnds()
	{
		GameRun.BootInProcess();
		CPanObject[] pans = Global.PanMgr.PanBase.pans.SelectMany(r => r.pan).ToArray();
		int[] topRow = { 1, 2, 3, 3 };
		for (int i = 0; i < pans.Length; i++)
		{
			pans[i].numTableIdx = i < topRow.Length ? topRow[i] : GlobalValue.INVALID_VALUE;
			pans[i].decoControl.ChangeModel(pans[i].numTableIdx);
		}
		Global.PanMgr.UnlockInputPass();
		Vector3 at = Camera.main.WorldToScreenPoint(Global.PanMgr.TouchArea.transform.position);
		// Left merges the two 3s into a 4 without sliding anything, and right follows a frame
		// later.
		foreach (float dx in new[] { -200f, 200f })
		{
			Host.MouseDown(at);
			Host.Frame();
			Host.MouseUp(at + new Vector3(dx, 0f, 0f));
			Host.Frame();
		}
		Host.Run(1f);
		Assert.Equal(new[] { 1, 2, 4 }, pans.Take(3).Select(p => p.numTableIdx));
	}
}
