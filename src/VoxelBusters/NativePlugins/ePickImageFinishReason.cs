/*
 * Tells how an image pick ended: an image was selected, the pick was cancelled, or it failed.
 */
namespace VoxelBusters.NativePlugins 
{
	public enum ePickImageFinishReason
	{
		SELECTED,

		CANCELLED,

		FAILED
	}
}
