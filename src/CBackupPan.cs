/*
 * Keeps two separate copies of the board's numTableIdx grid: a bounded undo stack of snapshots,
 * and a scratch board used to test whether any move remains. Snapshots enter the stack through
 * CopyRestorePan then CommitRestorePan, through CommitCurPan, or in bulk through SetRestorePan.
 * RestorePan pops the newest one back into the live CPanArray rows. CopyBackupPan loads the
 * scratch board, and CheckEndGame runs the private Move methods on that copy, so the live board is
 * left alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBackupPan
{
	/// <summary>
	/// Undo stack, oldest first. Both commit methods drop index 0 before adding when the stack is
	/// full, so it never holds more than MaxRestoreCnt grids.
	/// </summary>
	private List<int[,]> listRestorePan = new List<int[,]>(GlobalValue.MaxRestoreCnt);
	/// <summary>
	/// Reused scratch snapshot, so CommitRestorePan pushes a fresh copy of it rather than this
	/// array.
	/// </summary>
	private int[,] tempPan = new int[GlobalValue.MaxVerticalLine, GlobalValue.MaxHorizontalLine];
	/// <summary>
	/// Rewritten in place by the Move methods.
	/// </summary>
	private int[,] backupPan = new int[GlobalValue.MaxVerticalLine, GlobalValue.MaxHorizontalLine];

	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<int[,]> GetRestorePan()
	{
		return listRestorePan;
	}
	/// <summary>
	/// Replaces the whole stack with deep copies of each restorePan grid, in array order. A null
	/// array leaves the stack empty, and this path does not apply the MaxRestoreCnt cap.
	/// </summary>
	public void SetRestorePan(CRestorePan[] restore)
	{
		listRestorePan.Clear();

		if (restore == null)
		{
			return;
		}

		for (int i = 0; i < restore.Length; i++)
		{
			int[,] pan = new int[GlobalValue.MaxVerticalLine, GlobalValue.MaxHorizontalLine];
			for (int j = 0; j < GlobalValue.MaxVerticalLine; j++)
			{
				for (int k = 0; k < GlobalValue.MaxHorizontalLine; k++)
				{
					pan[j, k] = restore[i].restorePan[j, k];
				}
			}
			listRestorePan.Add(pan);
		}
	}

	/// <summary>
	/// First half of a two-step snapshot: it records the live board into tempPan and leaves the
	/// stack unchanged until CommitRestorePan runs.
	/// </summary>
	public void CopyRestorePan(CPanArray[] pans)
	{
		for(int v = 0; v < GlobalValue.MaxVerticalLine; ++v)
		{
			for(int h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
			{
				tempPan[v, h] = pans[v][h].numTableIdx;
			}
		}
	}
	public void CommitRestorePan()
	{
		// Example: with MaxRestoreCnt 3 and snapshots A, B, C, committing D leaves B, C, D.
		if (listRestorePan.Count >= GlobalValue.MaxRestoreCnt)
		{
			listRestorePan.RemoveAt(0);
		}

		int[,] pan = new int[GlobalValue.MaxVerticalLine, GlobalValue.MaxHorizontalLine];
		for (int v = 0; v < GlobalValue.MaxVerticalLine; ++v)
		{
			for (int h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
			{
				pan[v, h] = tempPan[v, h];
			}
		}
		listRestorePan.Add(pan);
	}
	/// <summary>
	/// Does the same as CopyRestorePan plus CommitRestorePan, but reads the live board directly and
	/// leaves tempPan untouched.
	/// </summary>
	public void CommitCurPan(CPanArray[] pans)
	{
		if(listRestorePan.Count >= GlobalValue.MaxRestoreCnt)
		{
			listRestorePan.RemoveAt(0);
		}

		int[,] pan = new int[GlobalValue.MaxVerticalLine, GlobalValue.MaxHorizontalLine];
		for(int v = 0; v < GlobalValue.MaxVerticalLine; ++v)
		{
			for(int h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
			{
				pan[v, h] = pans[v][h].numTableIdx;
			}
		}
		listRestorePan.Add(pan);
	}

	public bool IsRestore
	{
		get
		{
			if (listRestorePan.Count > 0)
				return true;

			return false;
		}
	}

	/// <summary>
	/// Undo step: writes the newest snapshot into the live numTableIdx values and removes it, so
	/// repeated calls step further back. It returns false and changes nothing when the stack is
	/// empty.
	/// </summary>
	public bool RestorePan(CPanArray[] pans)
	{
		if(!IsRestore)
		{
			Debug.LogWarning("RestorePan listRestorePan.Count == 0");
			return false;
		}

		int restoreIdx = listRestorePan.Count - 1;
		for (int v = 0; v < GlobalValue.MaxVerticalLine; ++v)
		{
			for (int h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
			{
				pans[v][h].numTableIdx = listRestorePan[restoreIdx][v, h];
			}
		}

		listRestorePan.RemoveAt(restoreIdx);
		return true;
	}

	public void ClearRestorePan()
	{
		listRestorePan.Clear();
	}

	/// <summary>
	/// Must run before CheckEndGame so that the check works on the current board.
	/// </summary>
	public void CopyBackupPan(CPanArray[] pans)
	{
		for(int v = 0; v < GlobalValue.MaxVerticalLine; ++v)
		{
			for(int h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
			{
				backupPan[v, h] = pans[v][h].numTableIdx;
			}
		}
	}

	/// <summary>
	/// Returns true, meaning the game is over, when no direction other than dir would merge or
	/// slide anything; All tests all four directions. A Move that returns false has changed
	/// nothing, so the later checks still see the copied board, and the first Move that returns
	/// true ends the check.
	/// </summary>
	public bool CheckEndGame(EDirection dir)
	{
		switch(dir)
		{
			case EDirection.Left:
				if(MoveRight())
				{
					return false;
				}
				if(MoveUp())
				{
					return false;
				}
				if(MoveDown())
				{
					return false;
				}
				return true;
			case EDirection.Right:
				if(MoveLeft())
				{
					return false;
				}
				if(MoveUp())
				{
					return false;
				}
				if(MoveDown())
				{
					return false;
				}
				return true;
			case EDirection.Up:
				if(MoveLeft())
				{
					return false;
				}
				if(MoveRight())
				{
					return false;
				}
				if(MoveDown())
				{
					return false;
				}
				return true;
			case EDirection.Down:
				if(MoveLeft())
				{
					return false;
				}
				if(MoveRight())
				{
					return false;
				}
				if(MoveUp())
				{
					return false;
				}
				return true;
			case EDirection.All:
				if(MoveRight())
				{
					return false;
				}
				if(MoveLeft())
				{
					return false;
				}
				if(MoveUp())
				{
					return false;
				}
				if(MoveDown())
				{
					return false;
				}
				return true;
		}

		// Any other EDirection value reports the game as not over.
		return false;
	}

	/// <summary>
	/// Merge pass: each occupied cell looks right, past empty cells, to the first occupied one; on
	/// equal values it takes value+1 and the other cell empties. A slide pass then fills each empty
	/// cell with the nearest occupied one. Row [2,_,2,3] merges to [3,_,_,3], then slides to
	/// [3,3,_,_]. The new pair of 3s does not merge, because h has already passed index 0.
	/// </summary>
	bool MoveLeft()
	{
		bool successMove = false;

		for (int v = 0; v < GlobalValue.MaxVerticalLine; ++v)
		{
			for (int h = 0; h < GlobalValue.MaxHorizontalLine - 1; ++h)
			{
				if (backupPan[v, h] != GlobalValue.INVALID_VALUE)
				{
					int numTableIdx = backupPan[v, h];
					for (int k = h + 1; k < GlobalValue.MaxHorizontalLine; ++k)
					{
						// A cell holding clearNumIndex never merges, even with an equal neighbour,
						// and the scan stops at it like any other mismatch.
						if (numTableIdx == backupPan[v, k] && numTableIdx != Global.PanMgr.clearNumIndex)
						{
							++backupPan[v, h];
							backupPan[v, k] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
						else if (backupPan[v, k] != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}

			// Runs after merging so that cells emptied by merges are filled too. The last cell is
			// skipped because nothing lies to its right.
			for (int h = 0; h < GlobalValue.MaxHorizontalLine - 1; ++h)
			{
				if (backupPan[v, h] == GlobalValue.INVALID_VALUE)
				{
					for (int k = h + 1; k < GlobalValue.MaxHorizontalLine; ++k)
					{
						if (backupPan[v, k] != GlobalValue.INVALID_VALUE)
						{
							backupPan[v, h] = backupPan[v, k];
							backupPan[v, k] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
					}
				}
			}
		}

		return successMove;
	}

	/// <summary>
	/// Mirror of MoveLeft: merges and slides toward the highest column index.
	/// </summary>
	bool MoveRight()
	{
		bool successMove = false;
		for (int v = 0; v < GlobalValue.MaxVerticalLine; ++v)
		{
			for (int h = GlobalValue.MaxHorizontalLine - 1; h >= 1; --h)
			{
				if (backupPan[v, h] != GlobalValue.INVALID_VALUE)
				{
					int numTableIdx = backupPan[v, h];
					for (int k = h - 1; k >= 0; --k)
					{
						if (numTableIdx == backupPan[v, k] && numTableIdx != Global.PanMgr.clearNumIndex)
						{
							++backupPan[v, h];
							backupPan[v, k] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
						else if (backupPan[v, k] != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}

			for (int h = GlobalValue.MaxHorizontalLine - 1; h >= 1; --h)
			{
				if (backupPan[v, h] == GlobalValue.INVALID_VALUE)
				{
					for (int k = h - 1; k >= 0; --k)
					{
						if (backupPan[v, k] != GlobalValue.INVALID_VALUE)
						{
							backupPan[v, h] = backupPan[v, k];
							backupPan[v, k] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
					}
				}
			}
		}

		return successMove;
	}

	/// <summary>
	/// Applies MoveLeft's rules to each column, toward row 0.
	/// </summary>
	bool MoveUp()
	{
		bool successMove = false;
		for (int h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
		{
			for (int v = 0; v < GlobalValue.MaxVerticalLine - 1; ++v)
			{
				if (backupPan[v, h] != GlobalValue.INVALID_VALUE)
				{
					int numTableIdx = backupPan[v, h];
					for (int k = v + 1; k < GlobalValue.MaxVerticalLine; ++k)
					{
						if (numTableIdx == backupPan[k, h] && numTableIdx != Global.PanMgr.clearNumIndex)
						{
							++backupPan[v, h];
							backupPan[k, h] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
						else if (backupPan[k, h] != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}

			for (int v = 0; v < GlobalValue.MaxVerticalLine - 1; ++v)
			{
				if (backupPan[v, h] == GlobalValue.INVALID_VALUE)
				{
					for (int k = v + 1; k < GlobalValue.MaxVerticalLine; ++k)
					{
						if (backupPan[k, h] != GlobalValue.INVALID_VALUE)
						{
							backupPan[v, h] = backupPan[k, h];
							backupPan[k, h] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
					}
				}
			}
		}

		return successMove;
	}

	/// <summary>
	/// Applies MoveLeft's rules to each column, toward the highest row index.
	/// </summary>
	bool MoveDown()
	{
		bool successMove = false;
		for (int h = 0; h < GlobalValue.MaxHorizontalLine; ++h)
		{
			for (int v = GlobalValue.MaxVerticalLine - 1; v >= 1; --v)
			{
				if (backupPan[v, h] != GlobalValue.INVALID_VALUE)
				{
					int numTableIdx = backupPan[v, h];
					for (int k = v - 1; k >= 0; --k)
					{
						if (numTableIdx == backupPan[k, h] && numTableIdx != Global.PanMgr.clearNumIndex)
						{
							++backupPan[v, h];
							backupPan[k, h] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
						else if (backupPan[k, h] != GlobalValue.INVALID_VALUE)
						{
							break;
						}
					}
				}
			}

			for (int v = GlobalValue.MaxVerticalLine - 1; v >= 1; --v)
			{
				if (backupPan[v, h] == GlobalValue.INVALID_VALUE)
				{
					for (int k = v - 1; k >= 0; --k)
					{
						if (backupPan[k, h] != GlobalValue.INVALID_VALUE)
						{
							backupPan[v, h] = backupPan[k, h];
							backupPan[k, h] = GlobalValue.INVALID_VALUE;
							successMove = true;
							break;
						}
					}
				}
			}
		}

		return successMove;
	}
}
