/*
 * Stands in for the Google Mobile Ads SDK (GoogleMobileAds.Api): loading always succeeds; a shown
 * rewarded video raises opening, rewarded and closed; a shown interstitial raises opening and
 * closed; a banner shows when loaded. Each show prints one `[ad]` line to Console.Out. A full-screen
 * ad takes the player out of the app, so it pauses and resumes it.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
		public static readonly AdSize MediumRectangle = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs { }

	/// <summary>What every ad format shares: its events and whether an ad is loaded.</summary>
	public abstract class AdBase
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		protected bool loaded;

		public bool IsLoaded() { return loaded; }

		public void Destroy() { loaded = false; }

		protected void Load()
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Shows a loaded full-screen ad: prints it, opens it, leaves the app while it plays, closes it.</summary>
		protected bool ShowFullScreen(string what, Action whilePlaying)
		{
			if (!loaded)
				return false;
			loaded = false;
			Console.Out.WriteLine("[ad] " + what);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			Host.Pause(true);
			whilePlaying?.Invoke();
			Host.Pause(false);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
			return true;
		}
	}

	public class BannerView : AdBase
	{
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.position = position;
		}

		// A banner appears as soon as it has loaded.
		public void LoadAd(AdRequest request)
		{
			Load();
			Show();
		}

		public void Show() { SetShown(true); }

		public void Hide() { SetShown(false); }

		void SetShown(bool shown)
		{
			Console.Out.WriteLine("[ad] banner " + position + (shown ? " shown" : " hidden"));
		}
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { Load(); }

		public void Show() { ShowFullScreen("interstitial", null); }
	}

	public class RewardBasedVideoAd : AdBase
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		public event EventHandler<Reward> OnAdRewarded;

		RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId) { Load(); }

		// Watched to the end: the reward comes before the video closes.
		public void Show()
		{
			ShowFullScreen("rewarded video", () => OnAdRewarded?.Invoke(this, new Reward()));
		}
	}
}
