using Xunit;

public class RuleTests
{
	[Fact]
	public void EndOfGameOnlyWhenAFullBoardHasNoMerge()
	{
		GameRun.BootInProcess();
		var backup = new CBackupPan();
		backup.CopyBackupPan(Board.Make(0, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, 0));
		Assert.True(backup.CheckEndGame(EDirection.All));
		backup.CopyBackupPan(Board.Make(0, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, 1));
		Assert.False(backup.CheckEndGame(EDirection.All));
		backup.CopyBackupPan(Board.Make(0, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, -1));
		Assert.False(backup.CheckEndGame(EDirection.Left));
		// the only move merges a pair at a column's end, leaving no tile to slide
		backup.CopyBackupPan(Board.Make(2, 1, 0, 1, 2, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1, 0));
		Assert.False(backup.CheckEndGame(EDirection.Up));
	}
}
