/// <summary>
/// What a piece asks of the AI driver: brake, take a curve or jump.
/// </summary>
public enum TrackType
{
	brake = 0,
	curve = 1,
	jump = 2
}
