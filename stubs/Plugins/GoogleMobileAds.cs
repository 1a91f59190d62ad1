// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): no ad service is reached; each banner prints
// when it is shown, hidden or destroyed.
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

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.position = position;

		public void LoadAd(AdRequest request)
		{
		}

		public void Show() => Print("shown");
		public void Hide() => Print("hidden");
		public void Destroy() => Print("destroyed");

		void Print(string state) => Console.WriteLine("banner " + position + ": " + state);
	}
}
