/*
 * Display length for a toast message, where SHORT is zero and LONG is one.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eToastMessageLength
	{
		SHORT,
		LONG
	}
}
