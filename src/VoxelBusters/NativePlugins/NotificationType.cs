/*
 * Bit flags that can be combined: Badge is 1, Sound is 2 and Alert is 4, so Sound|Alert equals 6.
 */
using System;

namespace VoxelBusters.NativePlugins
{
	[Flags]
	public enum NotificationType
	{
		Badge		=	1 << 0,
		Sound		=	1 << 1,
		Alert		=	1 << 2
	}
}
