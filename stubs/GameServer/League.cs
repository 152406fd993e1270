// Stand-in for the league server (the "gm/*" requests of OnlineSlotManager, GamedoniaFunctionsManager's
// upload, the league's timers, prizes and profiles). It keeps what the players upload (profiles, one
// circuit and its ghost a builder, matches, likes, downloads, ghost unlocks) and answers from it.
// Every form carries "hash", the MD5 of its other values in order; a request whose hash does not match
// is refused. A league lasts LeagueDays: at its end the runners and builders are ranked, each of the
// first 100 gets a prize to claim, and the boards, circuits and matches start again. A circuit stays
// in the league CircuitDays after its upload.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public class LeagueCircuit
	{
		public string user, id, xml, ghost = string.Empty, nickname, facebookid, date, record, worldRecord;
		public int numPlayed, numWin, downloads, likes;
		public DateTime expires;
		public HashSet<string> likedBy = new HashSet<string>(), unlockedBy = new HashSet<string>();
	}

	/// <summary>A runner's or builder's board entry in the running league.</summary>
	public class LeagueScore
	{
		public string user;
		public int numPlayed, numWin, score, downloads, likes;
	}

	public class LeagueMatch
	{
		public string me, rival, circuit, record = "1000";
		public bool open = true, win;
		public int points;
	}

	public class LeaguePrize
	{
		public LeagueScore entry;
		public bool builder, claimed;
		public int position;
	}

	public partial class Server
	{
		public const int LeagueDays = 7, CircuitDays = 3, Leaders = 10, MatchesPage = 4, RivalsShown = 4, PrizePositions = 100;
		/// <summary>Builder points: each player that the circuit beat, each like, each download.</summary>
		public const int BuilderWin = 10, BuilderLike = 5, BuilderDownload = 10;

		public DateTime leagueEnd = DateTime.UtcNow.AddDays(LeagueDays);
		public Dictionary<string, Dictionary<string, object>> profiles = new Dictionary<string, Dictionary<string, object>>();
		public List<LeagueCircuit> circuits = new List<LeagueCircuit>();
		public List<LeagueScore> runners = new List<LeagueScore>(), builders = new List<LeagueScore>();
		public List<LeagueMatch> matches = new List<LeagueMatch>();
		public List<LeaguePrize> prizes = new List<LeaguePrize>();

		string League(string name, Dictionary<string, string> form)
		{
			string hash = Field(form, "hash");
			if (hash != Hash(string.Concat(form.Where(kv => kv.Key != "hash").Select(kv => kv.Value))))
				return Error("Invalid hash");
			Expire();
			string me = form.ContainsKey("me_id") ? form["me_id"] : Field(form, "user_id");
			if (name == "create_league_circuit" || name == "create_league_ghost")
				me = Field(form, "idCosmicUser");
			if (name != "get_time_to_end_league" && !users.ContainsKey(me))
				return Error("User not found");
			string rival = Field(form, "user_id");
			LeagueCircuit circuit = circuits.Find(c => c.user == rival && c.id == Field(form, "circuit_id"));
			switch (name)
			{
			case "save_my_facebook":
				profiles[me] = new Dictionary<string, object> { { "nickname", Field(form, "nickname") }, { "facebookid", Field(form, "facebookid") }, { "pictureurl", Field(form, "pictureurl") } };
				foreach (LeagueCircuit mine in circuits.Where(c => c.user == me))
				{
					mine.nickname = Field(form, "nickname");
					mine.facebookid = Field(form, "facebookid");
				}
				return Data();
			case "get_user_profile":
				return profiles.ContainsKey(me) ? Data("profile", profiles[me]) : Error("Profile not found");
			case "create_league_circuit":
				circuits.RemoveAll(c => c.user == me);
				circuits.Add(new LeagueCircuit {
					user = me, id = Field(form, "idCircuit"), xml = Field(form, "xmlCircuit"), nickname = Field(form, "nickname"), facebookid = Field(form, "facebookid"),
					date = DateTime.UtcNow.ToString("yyyy-MM-dd"), record = Field(form, "record"), worldRecord = Field(form, "worldRecord"), expires = DateTime.UtcNow.AddDays(CircuitDays) });
				Entry(builders, me);
				return Data();
			case "create_league_ghost":
				LeagueCircuit uploaded = circuits.Find(c => c.user == me && c.id == Field(form, "idCircuit"));
				if (uploaded == null)
					return Error("Circuit not found");
				uploaded.ghost = Field(form, "xmlGhost");
				return Data();
			case "search_league_circuits":
				return Data("circuits", circuits.Where(c => c.user != me && !matches.Any(m => m.me == me && m.win && m.rival == c.user && m.circuit == c.id))
					.OrderBy(c => c.numPlayed).Take(RivalsShown).Select(Circuit).ToList());
			case "get_league_circuit_player":
				return Data("circuit", circuits.Where(c => c.user == me).Select(Circuit).ToList());
			case "get_league_runner_position":
				return Data(Score(runners, me, false));
			case "get_league_builder_position":
				return Data(Score(builders, me, true));
			case "get_top_league_runners_score":
				return Top(runners, me, false);
			case "get_top_league_builders_score":
				return Top(builders, me, true);
			case "check_matches":
				foreach (LeagueMatch left in matches.Where(m => m.me == me && m.open).ToList())
					EndMatch(left, circuits.Find(c => c.user == left.rival && c.id == left.circuit), false, "1000", 0);
				int page = Math.Max(1, Convert.ToInt32(Field(form, "page")));
				return Data("matches", matches.Where(m => m.me == me).Reverse().Skip((page - 1) * MatchesPage).Take(MatchesPage)
					.Select(m => new Dictionary<string, object> { { "idCircuit", m.circuit }, { "idRival", m.rival }, { "record", m.record }, { "date", "" }, { "win", m.win }, { "points", m.points } }).ToList());
			case "get_player_league_prize":
				return Data("prizes", prizes.Where(p => p.entry.user == me && !p.claimed).Select(Prize).ToList());
			case "claim_player_prize":
				LeaguePrize prize = prizes.Find(p => p.entry.user == me && !p.claimed && p.builder == (Field(form, "builder") == "true"));
				if (prize == null)
					return Error("No prize to claim");
				prize.claimed = true;
				return Data();
			case "get_time_to_end_league":
				return Data("seconds", (long)(leagueEnd - DateTime.UtcNow).TotalSeconds);
			}
			if (circuit == null)
				return Error("Circuit not found");
			switch (name)
			{
			case "get_league_circuit":
				return Data("circuit", new List<object> { Circuit(circuit) });
			case "get_time_to_end_league_circuit":
				return Data("seconds", (long)((circuit.expires < leagueEnd ? circuit.expires : leagueEnd) - DateTime.UtcNow).TotalSeconds);
			case "get_circuit_ghost":
				return Data("xmlGhost", circuit.ghost);
			case "get_circuit_liked":
				return Data("liked", circuit.likedBy.Contains(me));
			case "like_league_circuit":
				if (!circuit.likedBy.Add(me))
					return Error("Already liked");
				circuit.likes++;
				Builder(circuit).likes++;
				Builder(circuit).score += BuilderLike;
				return Data();
			case "download_league_circuit":
				circuit.downloads++;
				Builder(circuit).downloads++;
				Builder(circuit).score += BuilderDownload;
				return Data();
			case "get_league_ghost_unlocked":
				return Data("unlocked", circuit.unlockedBy.Contains(me));
			case "unlock_league_ghost":
				circuit.unlockedBy.Add(me);
				return Data();
			case "create_match":
				if (!matches.Any(m => m.me == me && m.open && m.rival == rival && m.circuit == circuit.id))
					matches.Add(new LeagueMatch { me = me, rival = rival, circuit = circuit.id });
				Entry(runners, me);
				return Data();
			case "lose_match":
				EndMatch(Match(me, circuit), circuit, false, Field(form, "record"), 0);
				return Data();
			case "win_match":
				// The points of the race, times the circuit's reward as the player saw it: 1 + wins / (plays + 1).
				int points = (int)Math.Round(Convert.ToInt32(Field(form, "score")) * (1 + (float)circuit.numWin / (circuit.numPlayed + 1)));
				EndMatch(Match(me, circuit), circuit, true, Field(form, "record"), points);
				if (Seconds(Field(form, "record")) < Seconds(circuit.worldRecord))
					circuit.worldRecord = Field(form, "record");
				return Data("score", points);
			}
			return Error("Unknown request " + name);
		}

		/// <summary>Circuits past their days leave the league; at the league's end: prizes for the first of each board, then a new league.</summary>
		void Expire()
		{
			circuits.RemoveAll(c => c.expires <= DateTime.UtcNow);
			if (DateTime.UtcNow < leagueEnd)
				return;
			foreach (bool builder in new[] { false, true })
			{
				List<LeagueScore> ranked = Ranked(builder ? builders : runners);
				for (int i = 0; i < ranked.Count && i < PrizePositions; i++)
					prizes.Add(new LeaguePrize { entry = ranked[i], builder = builder, position = i + 1 });
			}
			runners.Clear();
			builders.Clear();
			circuits.Clear();
			matches.Clear();
			while (leagueEnd <= DateTime.UtcNow)
				leagueEnd = leagueEnd.AddDays(LeagueDays);
		}

		LeagueMatch Match(string me, LeagueCircuit circuit)
		{
			LeagueMatch match = matches.Find(m => m.me == me && m.open && m.rival == circuit.user && m.circuit == circuit.id);
			if (match == null)
				matches.Add(match = new LeagueMatch { me = me, rival = circuit.user, circuit = circuit.id });
			return match;
		}

		/// <summary>A match ends: the runner's play (and win and points), the circuit's and its builder's play (and win when the runner lost).</summary>
		void EndMatch(LeagueMatch match, LeagueCircuit circuit, bool win, string record, int points)
		{
			match.open = false;
			match.win = win;
			match.record = record;
			match.points = points;
			LeagueScore runner = Entry(runners, match.me);
			runner.numPlayed++;
			runner.numWin += win ? 1 : 0;
			runner.score += points;
			if (circuit == null)
				return;
			LeagueScore builder = Builder(circuit);
			circuit.numPlayed++;
			builder.numPlayed++;
			if (!win)
			{
				circuit.numWin++;
				builder.numWin++;
				builder.score += BuilderWin;
			}
		}

		LeagueScore Builder(LeagueCircuit circuit)
		{
			return Entry(builders, circuit.user);
		}

		static LeagueScore Entry(List<LeagueScore> board, string user)
		{
			LeagueScore entry = board.Find(e => e.user == user);
			if (entry == null)
				board.Add(entry = new LeagueScore { user = user });
			return entry;
		}

		static List<LeagueScore> Ranked(List<LeagueScore> board)
		{
			return board.OrderByDescending(e => e.score).ToList();
		}

		/// <summary>The player's entry and position on a board (one past the last when not on it).</summary>
		static Dictionary<string, object> Score(List<LeagueScore> board, string user, bool builder)
		{
			LeagueScore entry = board.Find(e => e.user == user);
			Dictionary<string, object> score = Score(entry ?? new LeagueScore { user = user }, builder);
			score["position"] = entry == null ? board.Count + 1 : Ranked(board).IndexOf(entry) + 1;
			return score;
		}

		static Dictionary<string, object> Score(LeagueScore entry, bool builder)
		{
			Dictionary<string, object> score = new Dictionary<string, object> {
				{ "idCosmicUser", entry.user }, { "numPlayed", entry.numPlayed }, { "numWin", entry.numWin }, { "score", entry.score } };
			if (builder)
			{
				score["likes"] = entry.likes;
				score["downloads"] = entry.downloads;
			}
			return score;
		}

		/// <summary>The first of the board; the player, when below them, takes the last place shown.</summary>
		string Top(List<LeagueScore> board, string me, bool builder)
		{
			List<LeagueScore> leaders = Ranked(board).Take(Leaders).ToList();
			LeagueScore mine = board.Find(e => e.user == me);
			if (mine != null && !leaders.Contains(mine))
				leaders[Leaders - 1] = mine;
			Dictionary<string, object> data = Score(board, me, builder);
			return Data(new Dictionary<string, object> { { "leaders", leaders.Select(e => Score(e, builder)).ToList() }, { "position", data["position"] } });
		}

		static Dictionary<string, object> Prize(LeaguePrize prize)
		{
			Dictionary<string, object> p = Score(prize.entry, true);
			p["position"] = prize.position;
			p["builder"] = prize.builder;
			return p;
		}

		static Dictionary<string, object> Circuit(LeagueCircuit c)
		{
			return new Dictionary<string, object> {
				{ "idCosmicUser", c.user }, { "idCircuit", c.id }, { "xmlCircuit", c.xml }, { "date", c.date }, { "numPlayed", c.numPlayed }, { "numWin", c.numWin },
				{ "downloads", c.downloads }, { "likes", c.likes }, { "record", c.record }, { "worldRecord", c.worldRecord }, { "facebookid", c.facebookid }, { "nickname", c.nickname } };
		}

		static float Seconds(string time)
		{
			float seconds;
			return float.TryParse(time.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : float.MaxValue;
		}

		static string Hash(string values)
		{
			return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(values)));
		}

		static string Data(string key, object value)
		{
			return Data(new Dictionary<string, object> { { key, value } });
		}

		static string Data()
		{
			return Data(new Dictionary<string, object>());
		}
	}
}
