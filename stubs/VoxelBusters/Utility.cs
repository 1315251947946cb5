/*
 * Stands in for the native plugins' utilities (VoxelBusters.NativePlugins.Utility, RateMyApp and
 * its settings, PlatformValue), VoxelBusters.UASUtils.AssetStoreProduct and the string helper of
 * VoxelBusters.Utility. RateMyApp takes its settings and shows nothing; a store link is opened as
 * Application.OpenURL (which prints it).
 */
using UnityEngine;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	public class PlatformValue { }

	public class RateMyAppSettings
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string RateItButtonText { get; set; }
		public string RemindMeLaterButtonText { get; set; }
		public string DontAskButtonText { get; set; }
	}

	public class RateMyApp
	{
		public RateMyApp(RateMyAppSettings settings) { Settings = settings; }

		public RateMyAppSettings Settings { get; }
	}

	public class Utility : IUtilityPlatform
	{
		RateMyApp rateMyApp;

		public RateMyApp RateMyApp
		{
			get { return rateMyApp ?? (rateMyApp = CreateRateMyApp(new RateMyAppSettings())); }
		}

		/// <summary>Runs the rate-app dialog; true when it was shown (never, here).</summary>
		public bool RunRateApp() { return false; }

		public void OpenStoreLink(string applicationID)
		{
			Application.OpenURL("market://details?id=" + applicationID);
		}

		public void SetApplicationIconBadgeNumber(int badgeNumber) { }

		public RateMyApp CreateRateMyApp(RateMyAppSettings settings) { return new RateMyApp(settings); }
	}
}

namespace VoxelBusters.UASUtils
{
	public class AssetStoreProduct { }
}

namespace VoxelBusters.Utility
{
	public static class StringExtensions
	{
		public static string GetPrintableString(this string value) { return value ?? "null"; }
	}
}
