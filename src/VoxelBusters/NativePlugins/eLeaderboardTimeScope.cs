/*
 * Serializable time window for leaderboard queries: today, this week, or all time.
 */
using System;

namespace VoxelBusters.NativePlugins
{
	[Serializable]
	public enum eLeaderboardTimeScope
	{
		TODAY,
		WEEK,
		ALL_TIME
	}
}
