// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): an interstitial that loads at once
// with no network, says so when shown, and is closed straight away as if by the player.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() {
			if (!loaded) return;
			loaded = false;
			Debug.Log("[ad stand-in] interstitial shown (" + adUnitId + ")");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
		public void Destroy() { loaded = false; }
	}
}
