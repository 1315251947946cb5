/*
 * Result of a share view, where CLOSED is the only value and equals zero.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eShareResult
	{
		CLOSED
	}
}
