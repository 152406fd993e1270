/// <summary>
/// One saved piece of a circuit: the piece name and its material, fence and trap ids, as written
/// in the track nodes of slot files, QR codes and level files.
/// </summary>
public class TrackData
{
	public string trackName;
	public int material;
	public int fence;
	// null or empty when the piece has no trap.
	public string trap;
}
