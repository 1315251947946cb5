/*
 * Outcome of the Twitter composer, where CANCELLED is zero and DONE is one.
 */
namespace VoxelBusters.NativePlugins
{
	public enum eTwitterComposerResult
	{
		CANCELLED,
		DONE
	}
}
