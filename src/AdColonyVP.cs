/// <summary>
/// AdColony rewarded videos, shown for the given zone.
/// </summary>
public class AdColonyVP : VideoProvider
{
	public AdColonyVP(string zone) : base("AdColony", zone)
	{
	}
}
