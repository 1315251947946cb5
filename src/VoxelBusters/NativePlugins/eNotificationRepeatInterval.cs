/*
 * Repeat interval for a notification, from none through minute up to year.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eNotificationRepeatInterval 
	{
		NONE,
		MINUTE,
		HOUR,
		DAY,
		WEEK,
		MONTH,
		YEAR
	}
}
