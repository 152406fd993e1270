/// <summary>
/// Unity Ads rewarded videos, shown for the given zone.
/// </summary>
public class UnityAdsVP : VideoProvider
{
	public UnityAdsVP(string zone) : base("UnityAds", zone)
	{
	}
}
