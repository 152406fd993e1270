// Stand-in for the game's servers: one in-process server for the hosts that the game's code names
// (accounts and progress, global values, the version check; the league in League.cs). It keeps what the client sends in
// memory and answers from it in the JSON shape that the client parses. The host program attaches
// it to each host with WWW.RegisterHost; no network is used.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace GameServer
{
	public class User
	{
		public string id;
		public string password;
		public string token;
		public string username = string.Empty;
		public int dataVersion;
		public string progress = string.Empty;
		public Dictionary<string, string> social = new Dictionary<string, string>();
	}

	public partial class Server
	{
		public Dictionary<string, User> users = new Dictionary<string, User>();
		/// <summary>Global values by code, as get_global answers them.</summary>
		public Dictionary<string, string> globals = new Dictionary<string, string>();
		/// <summary>The lowest app version the version check accepts.</summary>
		public float versionObligatoria = 1f;
		public List<string> requests = new List<string>();
		int nextId = 1;

		/// <summary>Routes every request for this host to the server.</summary>
		public void Attach(string host)
		{
			WWW.RegisterHost(host, Handle);
		}

		public string Handle(string url, Dictionary<string, string> form)
		{
			string path = new Uri(url).AbsolutePath;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			requests.Add(name);
			form = form ?? new Dictionary<string, string>();
			if (TournamentRequest(path, form, out string tournament)) return tournament;
			if (name.StartsWith("getInfo"))
				return VersionInfo();
			if (path.Contains("/gm/")) return League(name, form);
			switch (name)
			{
			case "register2": return Register(form);
			case "login2": return Login(form);
			case "get_global": return Global(form);
			}
			User user = Authorized(form);
			if (user == null)
				return Error("Invalid token");
			switch (name)
			{
			case "unregister2":
				user.social.Remove(Field(form, "network"));
				break;
			case "update_info2":
				user.username = Field(form, "username");
				break;
			case "get_progress2":
				break;
			case "set_progress2":
				user.progress = Field(form, "xml");
				user.dataVersion = Convert.ToInt32(Field(form, "data_version"));
				break;
			case "promo_code": return Promo(user, form);
			case "watched_video":
			case "game_time":
			case "buy":
				break;
			default:
				return Error("Unknown request " + name);
			}
			return Ok(user);
		}

		string Register(Dictionary<string, string> form)
		{
			if (form.ContainsKey("device_id"))
			{
				User created = new User();
				created.id = (nextId++).ToString();
				created.password = Guid.NewGuid().ToString("N");
				created.token = Guid.NewGuid().ToString("N");
				users[created.id] = created;
				return Ok(created, true);
			}
			User user = Authorized(form);
			if (user == null)
				return Error("Invalid token");
			foreach (string network in new[] { "google_id", "gamecenter_id", "facebook_id" })
			{
				if (form.ContainsKey(network))
					user.social[network] = form[network];
			}
			return Ok(user);
		}

		string Login(Dictionary<string, string> form)
		{
			User user;
			if (!users.TryGetValue(Field(form, "user_id"), out user))
				return Error("User not found");
			if (user.password != Field(form, "password"))
				return Error("Wrong password");
			user.token = Guid.NewGuid().ToString("N");
			return Ok(user);
		}

		string Global(Dictionary<string, string> form)
		{
			if (Authorized(form) == null)
				return Error("Invalid token");
			string code = Field(form, "code");
			string value;
			if (!globals.TryGetValue(code, out value))
				return Error("Global not found: " + code);
			Dictionary<string, object> global = new Dictionary<string, object> { { "code", code }, { "value", value } };
			return Json(new Dictionary<string, object> { { "success", "1" }, { "error", "0" }, { "data", new Dictionary<string, object> { { "global", global } } } });
		}

		User Authorized(Dictionary<string, string> form)
		{
			User user;
			if (users.TryGetValue(Field(form, "user_id"), out user) && user.token == Field(form, "token"))
				return user;
			return null;
		}

		static string Field(Dictionary<string, string> form, string key)
		{
			string value;
			return form.TryGetValue(key, out value) ? value : string.Empty;
		}

		static string Ok(User user, bool withPassword = false)
		{
			Dictionary<string, object> u = new Dictionary<string, object> {
				{ "id", user.id }, { "token", user.token }, { "username", user.username },
				{ "data_version", user.dataVersion.ToString() }, { "progress", user.progress } };
			if (withPassword)
				u["password"] = user.password;
			return Json(new Dictionary<string, object> { { "success", "1" }, { "error", "0" }, { "data", new Dictionary<string, object> { { "user", u } } } });
		}

		public static string Error(string message)
		{
			return Json(new Dictionary<string, object> { { "success", "0" }, { "error", "1" }, { "error_msg", message } });
		}

		public static string Json(object value)
		{
			return JsonSerializer.Serialize(value, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}
	}
}
