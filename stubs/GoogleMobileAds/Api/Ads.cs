// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt here): an interstitial loads at
// once and showing it prints one line; requests and sizes carry nothing.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		readonly IGoogleMobileAdsInterstitialClient client = new PlainInterstitialClient();

		public InterstitialAd(string adUnitId)
		{
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request)
		{
			client.LoadAd(request);
		}

		public bool IsLoaded()
		{
			return client.IsLoaded();
		}

		public void Show()
		{
			client.ShowInterstitial();
		}
	}

	/// <summary>The ad service's part: an ad is loaded at once and used up when shown.</summary>
	class PlainInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		string unitId;
		bool loaded;

		public void CreateInterstitialAd(string adUnitId)
		{
			unitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Console.WriteLine("ad: interstitial " + unitId + " loaded");
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void ShowInterstitial()
		{
			loaded = false;
			Console.WriteLine("ad: interstitial " + unitId + " shown");
		}

		public void DestroyInterstitial()
		{
			loaded = false;
		}
	}
}
