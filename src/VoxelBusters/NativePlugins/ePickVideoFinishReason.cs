/*
 * Tells how a video pick ended: a video was selected, the pick was cancelled, or it failed.
 */
namespace VoxelBusters.NativePlugins 
{
	public enum ePickVideoFinishReason
	{
		SELECTED,

		CANCELLED,

		FAILED
	}
}
