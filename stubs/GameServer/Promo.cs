// Stand-in for the game's servers, continued: promotional codes (api/promo_code) and what the version
// server answers besides the required version (the published version, the promotions, the store
// link: ControlVersion's keys). Both are the server's data, added by a test or by the host (Set), which also sets the global values (GameServer.cs).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
	public class PromoCode
	{
		public int kohins;
		public int tokens;
		/// <summary>The users who have had its reward.</summary>
		public List<string> usedBy = new List<string>();
	}

	public partial class Server
	{
		public Dictionary<string, PromoCode> promoCodes = new Dictionary<string, PromoCode>();
		/// <summary>What getInfo answers besides versionObligatoria (versionActual, facebookPromo, urlFacebook, crossPromo, urlCrossPromo, urlStore...).</summary>
		public Dictionary<string, string> versionInfo = new Dictionary<string, string>();

		/// <summary>A known code gives its reward once to each user; an unknown or used one is refused.</summary>
		string Promo(User user, Dictionary<string, string> form)
		{
			PromoCode promo;
			if (!promoCodes.TryGetValue(Field(form, "code"), out promo))
				return Error("Unknown code");
			if (promo.usedBy.Contains(user.id))
				return Error("Code already used");
			promo.usedBy.Add(user.id);
			Dictionary<string, object> reward = new Dictionary<string, object> { { "kohins", promo.kohins.ToString() }, { "tokens", promo.tokens.ToString() } };
			return Json(new Dictionary<string, object> { { "success", "1" }, { "error", "0" }, { "data", new Dictionary<string, object> { { "promo", reward } } } });
		}

		string VersionInfo()
		{
			Dictionary<string, object> info = new Dictionary<string, object>();
			foreach (KeyValuePair<string, string> value in versionInfo)
				info[value.Key] = value.Value;
			info["versionObligatoria"] = versionObligatoria.ToString(CultureInfo.InvariantCulture);
			return Json(info);
		}

		/// <summary>The operator's input, for the host: "promo &lt;code&gt; &lt;kohins&gt; &lt;tokens&gt;", "info &lt;key&gt; &lt;value&gt;",
		/// "global &lt;code&gt; &lt;value&gt;" (the value is the rest of the line) or "weekend" (the weekend tournament ends, the next starts).</summary>
		public string Set(string line)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string[] global = line.Trim().Split(new[] { ' ' }, 3);
			if (w.Length == 4 && w[0] == "promo")
				promoCodes[w[1]] = new PromoCode { kohins = int.Parse(w[2]), tokens = int.Parse(w[3]) };
			else if (w.Length == 3 && w[0] == "info")
				versionInfo[w[1]] = w[2];
			else if (global.Length == 3 && global[0] == "global")
				globals[global[1]] = global[2];
			else if (w.Length == 1 && w[0] == "weekend")
				EndTournament();
			else if (w.Length == 1 && w[0] == "league")
				leagueEnd = DateTime.UtcNow;
			else
				return "server: promo <code> <kohins> <tokens>, info <key> <value>, global <code> <value>, weekend, or league";
			return "server: " + line;
		}
	}
}
