// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): no network; a load is answered at once with a blank ad, or with a failure while HostNoAd is set.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

	public class AdSize
	{
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	// Test devices only matter to a real network, so the request keeps none.
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	// Shared answer of the stand-in network to one load request.
	static class AdNetwork
	{
		public static bool Answer(object sender, bool noAd, string unitId, EventHandler<EventArgs> loaded,
			EventHandler<AdFailedToLoadEventArgs> failed)
		{
			if (noAd) {
				if (failed != null) failed(sender, new AdFailedToLoadEventArgs { Message = "No fill" });
				return false;
			}
			Debug.Log("[AdMob] loaded: " + unitId);
			if (loaded != null) loaded(sender, EventArgs.Empty);
			return true;
		}
	}

	public class BannerView
	{
		// Host input: the network has no banner to serve.
		public static bool HostNoAd;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public string AdUnitId { get; private set; }
		bool _destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (_destroyed) return;
			AdNetwork.Answer(this, HostNoAd, AdUnitId, OnAdLoaded, OnAdFailedToLoad);
		}

		// Nothing is drawn, so showing and hiding the blank banner change nothing.
		public void Show()
		{
		}

		public void Hide()
		{
		}

		public void Destroy()
		{
			_destroyed = true;
		}
	}

	public class InterstitialAd
	{
		// Host input: the network has no interstitial to serve.
		public static bool HostNoAd;
		// How many interstitials were shown (each closed at once).
		public static int ShownCount;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public string AdUnitId { get; private set; }
		bool _loaded;
		bool _destroyed;

		public InterstitialAd(string adUnitId)
		{
			AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (_destroyed) return;
			_loaded = AdNetwork.Answer(this, HostNoAd, AdUnitId, null, OnAdFailedToLoad);
		}

		public bool IsLoaded()
		{
			return _loaded;
		}

		// The blank ad is shown and closed by the user at once; an ad is shown only once.
		public void Show()
		{
			if (!_loaded || _destroyed) return;
			_loaded = false;
			ShownCount++;
			Debug.Log("[AdMob] interstitial shown and closed: " + AdUnitId);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			_loaded = false;
			_destroyed = true;
		}
	}
}
