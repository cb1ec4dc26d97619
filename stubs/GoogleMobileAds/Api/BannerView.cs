// Stand-in for Google's AdMob plug-in (GoogleMobileAds): a banner that shows nothing and prints the
// request it was given.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		private string adUnitId;
		private AdSize adSize;
		private AdPosition position;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.adSize = adSize;
			this.position = position;
		}

		public void LoadAd (AdRequest request)
		{
			Debug.Log ("admob: banner request " + adUnitId + " " + adSize.width + "x" + adSize.height + " " + position);
		}
	}
}
