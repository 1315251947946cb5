/*
 * Serializable direction for paging through leaderboard results, either next or previous.
 */
using System;

namespace VoxelBusters.NativePlugins
{
	[Serializable]
	public enum eLeaderboardPageDirection
	{
		NEXT,
		PREVIOUS
	}
}
