/// <summary>
/// This is a rival entry that keeps the ghost data on top of the player fields.
/// </summary>
[System.Serializable]
public class TournamentRival : TournamentPlayer
{
    public string ghostXML;
    public string ghostID;

	public string real; //Si es real o ghost

    public string GetGhostXML()
    {
        return ghostXML;
    }

}
