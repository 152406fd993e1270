using System.Globalization;
using SimpleJSON;

/// <summary>
/// What the version server says about the published game: the latest version, the version under
/// store review, the video networks to use, the store and promotion links and keys. Empty until
/// the server has answered (then no update is announced and every video network is used).
/// </summary>
public class ControlVersion
{
	public float versionActual = 0;
	public float versionRevision = 0;
	public string[] sistemaVideos;
	public string urlStore = "http://studio.example/direct_cosmic.php";
	public string facebookPromoKey = string.Empty;
	public string urlFacebook = string.Empty;
	public string crossPromoKey = string.Empty;
	public string urlCrossPromo = string.Empty;

	//video networks in order of preference (names as PubliVideosManager keys them)
	public string[] GetSistemaVideos()
	{
		return sistemaVideos;
	}

	//fills the values from the server answer; a missing key keeps its value
	public void Parse(string json)
	{
		JSONNode N = JSON.Parse(json);

		if (N["versionActual"] != null) versionActual = ToFloat(N["versionActual"].Value);
		if (N["versionRevision"] != null) versionRevision = ToFloat(N["versionRevision"].Value);
		if (N["sistemaVideos"] != null)
		{
			sistemaVideos = string.IsNullOrEmpty(N["sistemaVideos"].Value) ? new string[0] : N["sistemaVideos"].Value.Split(',');
		}
		if (N["urlStore"] != null) urlStore = N["urlStore"].Value;
		if (N["facebookPromo"] != null) facebookPromoKey = N["facebookPromo"].Value;
		if (N["urlFacebook"] != null) urlFacebook = N["urlFacebook"].Value;
		if (N["crossPromo"] != null) crossPromoKey = N["crossPromo"].Value;
		if (N["urlCrossPromo"] != null) urlCrossPromo = N["urlCrossPromo"].Value;
	}

	float ToFloat(string s)
	{
		return System.Convert.ToSingle(s, CultureInfo.InvariantCulture);
	}
}
