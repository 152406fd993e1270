// Stand-in for the game's weekend tournament server: api/tournament/* (info, try, send, ranking,
// buy_extra, check_prize) and the circuit and ghost downloads (api/circuit/get2, api/ghost/get2).
// It holds a previous, a current and a next tournament. Each player's tries, best time, ship and
// ghost are what that player sent; the ranking is the players' times in order, and the previous
// tournament's prize goes once to each player ranked in it. The circuit, the ghosts of the
// tournament's own rivals (game ghost files) and the prize table (the "rangos_premio" global) are
// data files in stubs/GameServer/Tournament. EndTournament is the weekend passing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	public class TournamentEntry
	{
		public User user;
		public int tries;
		public bool racing;
		public float time = -1f;
		public string ship = string.Empty;
		public int skin;
		public int rgb;
		public string ghost;
		/// <summary>The leader's entry and time when this player unlocked the leader's ghost.</summary>
		public TournamentEntry leaderBought;
		public float leaderBoughtTime;
		public bool prizeCollected;
	}

	public class Tournament
	{
		public string id;
		public DateTime start, end;
		public Dictionary<string, TournamentEntry> entries = new Dictionary<string, TournamentEntry>();

		/// <summary>The players who sent a time, fastest first.</summary>
		public List<TournamentEntry> Ranking()
		{
			return entries.Values.Where(e => e.time > 0).OrderBy(e => e.time).ToList();
		}

		public int Position(TournamentEntry entry)
		{
			return Ranking().IndexOf(entry) + 1;
		}
	}

	public partial class Server
	{
		/// <summary>Tries a player has in a tournament before buying more.</summary>
		public int freeTries = 3;
		public int tournamentLaps = 2;
		public Tournament previousTournament, currentTournament, nextTournament;
		XElement circuitFile, assetsFile;
		List<XElement> rivalGhosts;
		int tournaments;

		static string TournamentData(string file)
		{
			return Path.Combine(Path.GetDirectoryName(UnityEngine.Resources.RootPath), "stubs", "GameServer", "Tournament", file);
		}

		/// <summary>Tournament requests; false for the others. The first request of any kind sets the tournaments up.</summary>
		bool TournamentRequest(string path, Dictionary<string, string> form, out string answer)
		{
			answer = null;
			if (currentTournament == null && rivalGhosts == null)
			{
				circuitFile = XElement.Load(TournamentData("circuit.xml"));
				assetsFile = XElement.Load(TournamentData("assets.xml"));
				rivalGhosts = Directory.GetFiles(TournamentData("Ghosts"), "*.xml").OrderBy(f => f).Select(f => XElement.Load(f)).ToList();
				globals["rangos_premio"] = File.ReadAllText(TournamentData("rangos_premio.xml"));
				previousTournament = NewTournament(DateTime.Now.AddDays(-8));
				currentTournament = NewTournament(DateTime.Now.AddDays(-1));
				nextTournament = NewTournament(DateTime.Now.AddDays(6));
			}
			if (!path.StartsWith("/api/tournament/") && path != "/api/circuit/get2" && path != "/api/ghost/get2")
				return false;
			User user = Authorized(form);
			if (user == null)
				answer = Error("Invalid token");
			else if (path == "/api/circuit/get2")
				answer = GetCircuit(form);
			else if (path == "/api/ghost/get2")
				answer = GetGhost(form);
			else if (path == "/api/tournament/info2")
				answer = Data(new Dictionary<string, object> { { "current_tournament", Current(user) }, { "next_tournament", Next() }, { "previous_tournament", Previous(user) } });
			else if (path == "/api/tournament/ranking_player2")
				answer = Ranking(user, form);
			else if (path == "/api/tournament/check_prize2")
				answer = CheckPrize(user, form);
			else if (Field(form, "tournament_id") != currentTournament.id)
				answer = Error("Tournament ended");
			else if (path == "/api/tournament/try2")
				answer = Try(Entry(currentTournament, user), form);
			else if (path == "/api/tournament/send2")
				answer = Send(Entry(currentTournament, user), form);
			else if (path == "/api/tournament/buy_extra2")
				answer = BuyExtra(Entry(currentTournament, user), form);
			else
				answer = Error("Unknown request " + path);
			return true;
		}

		/// <summary>The weekend passes: the current tournament ends, the next one starts and a new one is set for the week after.</summary>
		public void EndTournament()
		{
			previousTournament = currentTournament;
			previousTournament.end = DateTime.Now;
			currentTournament = nextTournament;
			currentTournament.start = DateTime.Now;
			currentTournament.end = DateTime.Now.AddDays(2);
			nextTournament = NewTournament(DateTime.Now.AddDays(7));
		}

		Tournament NewTournament(DateTime start)
		{
			return new Tournament { id = (++tournaments).ToString(), start = start, end = start.AddDays(2) };
		}

		TournamentEntry Entry(Tournament tournament, User user)
		{
			TournamentEntry entry;
			if (!tournament.entries.TryGetValue(user.id, out entry))
				tournament.entries[user.id] = entry = new TournamentEntry { user = user, tries = freeTries };
			return entry;
		}

		string CircuitName()
		{
			return (string)circuitFile.Descendants("data").First().Attribute("cname");
		}

		Dictionary<string, object> Current(User user)
		{
			Tournament t = currentTournament;
			TournamentEntry entry = Entry(t, user);
			Dictionary<string, object> player = new Dictionary<string, object> { { "remaining_tries", entry.tries.ToString() } };
			if (entry.time > 0)
				Result(player, t, entry);
			TournamentEntry leader = t.Ranking().FirstOrDefault();
			if (entry.leaderBought != null)
				player["extra_status"] = (entry.leaderBought == leader && entry.leaderBoughtTime == leader.time ? 0 : 2).ToString();
			return new Dictionary<string, object> {
				{ "id", t.id }, { "circuit_name", CircuitName() }, { "participants", t.Ranking().Count.ToString() },
				{ "seconds_since_start", Seconds(DateTime.Now - t.start) }, { "seconds_to_end", Seconds(t.end - DateTime.Now) }, { "player", player } };
		}

		Dictionary<string, object> Next()
		{
			return new Dictionary<string, object> { { "id", nextTournament.id }, { "circuit_name", CircuitName() }, { "seconds_to_start", Seconds(nextTournament.start - DateTime.Now) } };
		}

		Dictionary<string, object> Previous(User user)
		{
			Tournament t = previousTournament;
			Dictionary<string, object> player = new Dictionary<string, object>();
			TournamentEntry entry;
			if (t.entries.TryGetValue(user.id, out entry))
			{
				player["remaining_tries"] = entry.tries.ToString();
				if (entry.time > 0)
				{
					Result(player, t, entry);
					player["prize_collected"] = entry.prizeCollected ? "1" : "0";
				}
			}
			return new Dictionary<string, object> {
				{ "id", t.id }, { "circuit_name", CircuitName() }, { "participants", t.Ranking().Count.ToString() },
				{ "seconds_since_end", Seconds(DateTime.Now - t.end) }, { "player", player } };
		}

		static void Result(Dictionary<string, object> player, Tournament t, TournamentEntry entry)
		{
			player["position"] = t.Position(entry).ToString();
			player["ship"] = entry.ship;
			player["skin"] = entry.skin.ToString();
			player["rgb"] = entry.rgb.ToString();
			player["time"] = Number(entry.time);
		}

		string Try(TournamentEntry entry, Dictionary<string, string> form)
		{
			if (entry.tries <= 0)
				return Error("No tries left");
			entry.tries--;
			entry.racing = true;
			// The rivals: the players just ahead of this one, then the tournament's own ghosts; the
			// leader too when this player unlocked the leader's ghost.
			List<TournamentEntry> ranking = currentTournament.Ranking();
			int count = Convert.ToInt32(Field(form, "ghosts_number"));
			List<Dictionary<string, object>> ghosts = ranking.Where(e => e != entry && e.ghost != null && (entry.time < 0 || e.time < entry.time))
				.Reverse().Take(count).Select(e => RealGhost(e, ranking)).ToList();
			foreach (XElement ghost in rivalGhosts.Take(count - ghosts.Count))
				ghosts.Add(OwnGhost(ghost));
			TournamentEntry leader = ranking.FirstOrDefault();
			if (Field(form, "extra_ghost_position") == "1" && leader != null && leader != entry && leader.ghost != null && !ghosts.Any(g => (string)g["ghost_id"] == GhostId(leader)))
				ghosts.Add(RealGhost(leader, ranking));
			Dictionary<string, object> circuit = new Dictionary<string, object> {
				{ "id", (string)circuitFile.Element("obj").Attribute("name") }, { "name", CircuitName() }, { "laps", tournamentLaps.ToString() } };
			return Data(new Dictionary<string, object> { { "circuit", circuit }, { "ghosts", ghosts } });
		}

		string GhostId(TournamentEntry entry)
		{
			return currentTournament.id + "-" + entry.user.id;
		}

		Dictionary<string, object> RealGhost(TournamentEntry e, List<TournamentEntry> ranking)
		{
			return new Dictionary<string, object> {
				{ "ghost_id", GhostId(e) }, { "real", "1" }, { "pilot_name", e.user.username }, { "facebook_id", Facebook(e.user) },
				{ "ship", e.ship }, { "skin", e.skin.ToString() }, { "rgb", e.rgb.ToString() },
				{ "position", (ranking.IndexOf(e) + 1).ToString() }, { "time", Number(e.time) }, { "xml", e.ghost } };
		}

		static Dictionary<string, object> OwnGhost(XElement gh)
		{
			return new Dictionary<string, object> {
				{ "ghost_id", (string)gh.Attribute("n") }, { "real", "0" }, { "pilot_name", (string)gh.Attribute("n") }, { "facebook_id", "" },
				{ "ship", (string)gh.Attribute("mod") }, { "skin", (string)gh.Attribute("sk") }, { "rgb", (string)gh.Attribute("rgb") },
				{ "position", "0" }, { "time", (string)gh.Element("tot").Attribute("totT") }, { "xml", gh.ToString() } };
		}

		string GetCircuit(Dictionary<string, string> form)
		{
			if (Field(form, "circuit_id") != (string)circuitFile.Element("obj").Attribute("name"))
				return Error("Circuit not found");
			return Data(new Dictionary<string, object> { { "circuit", new Dictionary<string, object> { { "xml", circuitFile.ToString() }, { "assets", assetsFile.ToString() } } } });
		}

		string GetGhost(Dictionary<string, string> form)
		{
			string id = Field(form, "ghost_id");
			Dictionary<string, object> ghost = null;
			if (Field(form, "real") == "1")
			{
				List<TournamentEntry> ranking = currentTournament.Ranking();
				TournamentEntry e = ranking.FirstOrDefault(r => GhostId(r) == id && r.ghost != null);
				if (e != null)
					ghost = RealGhost(e, ranking);
			}
			else
			{
				XElement gh = rivalGhosts.FirstOrDefault(g => (string)g.Attribute("n") == id);
				if (gh != null)
					ghost = OwnGhost(gh);
			}
			if (ghost == null)
				return Error("Ghost not found");
			return Data(new Dictionary<string, object> { { "ghost", ghost } });
		}

		/// <summary>A race's time and ghost (the game's ghost file: ship, skin and colour in its head, the time in "tot"). Kept when it beats the player's best of a race begun with a try.</summary>
		string Send(TournamentEntry entry, Dictionary<string, string> form)
		{
			XElement gh = XElement.Parse(Field(form, "xml"));
			float time = Convert.ToSingle((string)gh.Element("tot").Attribute("totT"), CultureInfo.InvariantCulture);
			bool stored = entry.racing && time > 0 && (entry.time < 0 || time < entry.time);
			if (stored)
			{
				entry.racing = false;
				entry.time = time;
				entry.ship = (string)gh.Attribute("mod");
				entry.skin = Convert.ToInt32((string)gh.Attribute("sk"));
				entry.rgb = Convert.ToInt32((string)gh.Attribute("rgb"));
				entry.ghost = Field(form, "invalid") == "1" ? null : gh.ToString();
			}
			Dictionary<string, object> player = new Dictionary<string, object>();
			if (entry.time > 0)
				Result(player, currentTournament, entry);
			return Data(new Dictionary<string, object> { { "stored", stored ? "1" : "0" }, { "current_tournament", new Dictionary<string, object> { { "player", player } } } });
		}

		/// <summary>More tries (bought with tokens, a video or the pass), or the leader's ghost ("ghost").</summary>
		string BuyExtra(TournamentEntry entry, Dictionary<string, string> form)
		{
			if (Field(form, "ghost") == "1")
			{
				TournamentEntry leader = currentTournament.Ranking().FirstOrDefault();
				if (leader == null || leader == entry)
					return Error("No leader's ghost");
				entry.leaderBought = leader;
				entry.leaderBoughtTime = leader.time;
			}
			else
				entry.tries += Convert.ToInt32(Field(form, "number_tries"));
			return Data(new Dictionary<string, object>());
		}

		string Ranking(User user, Dictionary<string, string> form)
		{
			string id = Field(form, "tournament_id");
			Tournament t = id == currentTournament.id ? currentTournament : id == previousTournament.id ? previousTournament : null;
			if (t == null)
				return Error("Tournament not found");
			List<TournamentEntry> ranking = t.Ranking();
			int positions = Convert.ToInt32(Field(form, "positions"));
			List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
			for (int i = 0; i < ranking.Count; i++)
			{
				TournamentEntry e = ranking[i];
				if (i < positions || e.user == user)
					rows.Add(new Dictionary<string, object> {
						{ "position", (i + 1).ToString() }, { "pilot_name", e.user.username }, { "facebook_id", Facebook(e.user) },
						{ "ship", e.ship }, { "skin", e.skin.ToString() }, { "rgb", e.rgb.ToString() }, { "time", Number(e.time) },
						{ "local_player", e.user == user ? "1" : "0" } });
			}
			return Data(new Dictionary<string, object> { { "ranking", rows } });
		}

		/// <summary>The previous tournament's prize: once, to a player ranked in it.</summary>
		string CheckPrize(User user, Dictionary<string, string> form)
		{
			if (Field(form, "tournament_id") != previousTournament.id)
				return Error("Tournament not found");
			TournamentEntry entry;
			bool give = previousTournament.entries.TryGetValue(user.id, out entry) && entry.time > 0 && !entry.prizeCollected;
			if (give)
				entry.prizeCollected = true;
			return Data(new Dictionary<string, object> { { "give_prize", give ? "1" : "0" } });
		}

		static string Facebook(User user)
		{
			string id;
			return user.social.TryGetValue("facebook_id", out id) ? id : string.Empty;
		}

		static string Seconds(TimeSpan span)
		{
			return Number((float)Math.Max(0, span.TotalSeconds));
		}

		static string Number(float value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		static string Data(Dictionary<string, object> data)
		{
			return Json(new Dictionary<string, object> { { "success", "1" }, { "error", "0" }, { "data", data } });
		}
	}
}
