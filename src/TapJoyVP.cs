/// <summary>
/// Tapjoy rewarded videos, shown for the given zone.
/// </summary>
public class TapJoyVP : VideoProvider
{
	public TapJoyVP(string zone) : base("Tapjoy", zone)
	{
	}
}
