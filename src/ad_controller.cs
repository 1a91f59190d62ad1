/*
 * Creates a top and a bottom AdMob banner once at start, then each frame shows or hides both
 * together. In the three named gameplay scenes they are shown only while Time.timeScale is zero
 * and hidden otherwise; in every other scene they stay shown.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class ad_controller : MonoBehaviour {

	private BannerView bannerView;
	private BannerView bannerView_2;
	/// <summary>
	/// Last visibility applied: 0 before the first frame, 1 hidden, 2 shown; Show and Hide run only
	/// when this changes.
	/// </summary>
	private int bannerState = 0;
	private bool chage = true;

	// Use this for initialization
	void Start () {
		RequestBanner ();

	}
	
	// Update is called once per frame
	void Update () {
		if (Application.loadedLevelName == "2player" || 
		    Application.loadedLevelName == "comet_clash" || 
		    Application.loadedLevelName == "0_game_intial") {
			if(Time.timeScale == 0f){
				if(bannerState != 2){
					bannerView.Show ();
					bannerView_2.Show ();
				} bannerState = 2;
			}else{ if(bannerState != 1){
					bannerView.Hide ();
					bannerView_2.Hide ();
				} bannerState = 1;}
		}else{ if(bannerState != 2){
				bannerView.Show ();
				bannerView_2.Show ();
			} bannerState = 2;}

	}
	 
	void OnDestroy () {
		bannerView.Destroy ();
		bannerView_2.Destroy ();
	}

	private void RequestBanner()
	{
		Debug.Log ("RequestBanner");
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";
		string adUnitId_2 = "ca-app-pub-0000000000000000/1111111111";
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
		bannerView_2 = new BannerView(adUnitId_2, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		bannerView_2.LoadAd(request);
		
	}


}
