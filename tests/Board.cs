using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boards for the rule tests: 16 tile steps, row by row from the top, -1 for empty.</summary>
public static class Board
{
	public static CPanArray[] Make(params int[] cells)
	{
		var pans = new CPanArray[GlobalValue.MaxVerticalLine];
		for (int y = 0; y < pans.Length; y++)
		{
			pans[y] = new CPanArray { pan = new CPanObject[GlobalValue.MaxHorizontalLine] };
			for (int x = 0; x < GlobalValue.MaxHorizontalLine; x++)
			{
				var pan = new GameObject("pan").AddComponent<CPanObject>();
				pan.indexX = x;
				pan.indexY = y;
				pan.numTableIdx = cells[y * GlobalValue.MaxHorizontalLine + x];
				pans[y][x] = pan;
			}
		}
		return pans;
	}
}
