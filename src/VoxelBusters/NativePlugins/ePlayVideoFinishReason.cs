/*
 * Tells how video playback ended: it reached its end, hit an error, or the user exited.
 */
namespace VoxelBusters.NativePlugins
{
	public enum ePlayVideoFinishReason
	{
		PLAYBACK_ENDED,
		PLAYBACK_ERROR,
		USER_EXITED
	}
}
