using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdManager : MonoBehaviour {

	public int adRate = 3;

	private int playerDeaths = 0;

	private InterstitialAd interstitial;

	private string deviceID = "TEST_DEVICE_ID";

	// Use this for initialization
	void Start () {


		RequestInterstitial();
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Counts deaths and shows an ad on every adRate-th one, then starts the count again; with
	/// adRate 3, deaths 3, 6 and 9 show ads.
	/// </summary>
	public void PlayerDied() {
		playerDeaths ++;
		if (playerDeaths >= adRate) {
			playerDeaths = 0;
			ShowAds ();
		}
	}

	public void ShowAds() {

		StartCoroutine (ShowAdDelayed(1));
	}

	/// <summary>
	/// A shown interstitial is destroyed and a new one is requested so the next show has a loaded
	/// ad.
	/// </summary>
	void AdClosed(System.Object sender, EventArgs args) {
		interstitial.Destroy ();
		RequestInterstitial ();
	}

	IEnumerator ShowAdDelayed(float delay) {

		yield return new WaitForSeconds (delay);

		// If no ad is loaded yet, nothing is shown; the unloaded ad is destroyed and a fresh request is
		// made instead.
		if (interstitial!=null && interstitial.IsLoaded()) {

			if(Debug.isDebugBuild) {
				Debug.Log ("Showing ad");
			}
			interstitial.Show();

		} else {
			if (interstitial != null) {
				interstitial.Destroy ();
			}
			RequestInterstitial ();
		}
	}

	void RequestInterstitial() {
		
		if (Debug.isDebugBuild) {
			Debug.Log ("Requesting ad");
		}

		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

		// Each request builds a new interstitial and hooks the close handler to it.
		interstitial = new InterstitialAd (adUnitId);
		interstitial.OnAdClosed += AdClosed;

		AdRequest request = new AdRequest.Builder()
			.Build();
		interstitial.LoadAd(request);

	}
}
