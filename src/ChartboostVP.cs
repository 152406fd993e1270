/// <summary>
/// Chartboost rewarded videos, shown for the given zone.
/// </summary>
public class ChartboostVP : VideoProvider
{
	public ChartboostVP(string zone) : base("Chartboost", zone)
	{
	}
}
