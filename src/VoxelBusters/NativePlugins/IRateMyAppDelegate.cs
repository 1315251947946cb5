/*
 * Lets a delegate decide whether the rate-app dialog may show and act just before it appears.
 */
namespace VoxelBusters.NativePlugins 
{
	public interface IRateMyAppDelegate 
	{
		bool CanShowRateMyAppDialog();

		void OnBeforeShowingRateMyAppDialog();
	}
} 
