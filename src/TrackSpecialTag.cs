/// <summary>
/// Family of a special piece whose variants (In, Out, InOut) TracksManager swaps to keep the
/// connections right.
/// </summary>
public enum TrackSpecialTag
{
	variable_hose = 0,
	varible_x2 = 1,
	variable_Tunnel = 2
}
