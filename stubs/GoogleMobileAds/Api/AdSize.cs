// Stand-in for Google's AdMob plug-in (GoogleMobileAds): the banner's size.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize (320, 50);
		public int width;
		public int height;

		public AdSize (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
