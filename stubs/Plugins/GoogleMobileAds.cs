// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): no ad service is reached; each banner keeps its
// shown or hidden state and prints it when it changes, and prints when it is destroyed.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom,
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		readonly AdPosition position;
		public bool shown { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

		public void LoadAd(AdRequest request)
		{
		}

		public void Show() => Set(true);
		public void Hide() => Set(false);
		public void Destroy() => Console.WriteLine("banner " + position + ": destroyed");

		void Set(bool value)
		{
			shown = value;
			Console.WriteLine("banner " + position + ": " + (value ? "shown" : "hidden"));
		}
	}
}
