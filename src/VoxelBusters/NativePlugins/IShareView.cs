/*
 * Exposes a read-only flag telling callers whether the share view is ready to show.
 */
namespace VoxelBusters.NativePlugins
{
	public interface IShareView 
	{
		bool IsReadyToShowView {
			get;
		}
	}
}
