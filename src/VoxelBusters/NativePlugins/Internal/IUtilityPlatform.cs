/*
 * Platform utilities for opening a store page, setting the icon badge number, and building a
 * RateMyApp from settings.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public interface IUtilityPlatform
	{
		void OpenStoreLink (string _applicationID);

		void SetApplicationIconBadgeNumber (int _badgeNumber);

		RateMyApp CreateRateMyApp (RateMyAppSettings _settings);
	}
}
