/*
 * Serializable choice of which players a leaderboard query covers, either everyone or friends
 * only.
 */
using System;

namespace VoxelBusters.NativePlugins 
{
	[Serializable]
	public enum eLeaderboardUserScope
	{
		GLOBAL,
		FRIENDS_ONLY
	}
}
