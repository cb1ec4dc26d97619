// Stand-in for Google's AdMob plug-in (GoogleMobileAds): an ad request, built empty.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}
}
