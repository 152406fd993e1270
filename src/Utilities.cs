using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

/// <summary>
/// Shared helpers: save file names and their encoding, hashes for the server, time texts, and the
/// device services (paths, permissions, settings) as this platform has them.
/// </summary>
public static class Utilities {

	// Files in the save folder: <progressFileName>.bin, <slotFileName><n>.bin, and ghosts
	// <ghostFileName><n>User.bin or <ghostFileName><level><type>.bin.
	public static string progressFileName = "PlayerInfo";
	public static string slotFileName = "slot";
	public static string ghostFileName = "ghost";

	/// <summary>
	/// True from a purchase until its pop-up has closed itself, so the buy buttons ignore presses
	/// meanwhile.
	/// </summary>
	public static bool bWaitingForSetActive = false;

	private static readonly byte[] saveKey = SHA256.HashData(Encoding.UTF8.GetBytes("save files key"));

	/// <summary>
	/// MD5 of the UTF-8 text as 32 lowercase hex digits: the hash the servers check.
	/// </summary>
	public static string Md5Sum(this string text)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}

	/// <summary>
	/// The save files' encoding: AES of the UTF-8 text under a fixed key, a fresh IV before it, in
	/// Base64.
	/// </summary>
	public static string Encrypt(string s)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = saveKey;
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(s), aes.IV);
			byte[] all = new byte[aes.IV.Length + data.Length];
			aes.IV.CopyTo(all, 0);
			data.CopyTo(all, aes.IV.Length);
			return Convert.ToBase64String(all);
		}
	}

	public static string Decrypt(string s)
	{
		byte[] all = Convert.FromBase64String(s);
		using (Aes aes = Aes.Create())
		{
			aes.Key = saveKey;
			return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
		}
	}

	public static string GetString(byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	public static byte[] GetBytes(string s)
	{
		return Encoding.UTF8.GetBytes(s);
	}

	public static float GetAppVersion()
	{
		return float.Parse(Application.version, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A race time as minutes:seconds, with :hundredths when b is set; 75.237 gives 01:15:23.
	/// A negative time is "no time" and shows dashes.
	/// </summary>
	public static string transformTime(float time, bool b)
	{
		if (time < 0)
		{
			return b ? "--:--:--" : "--:--";
		}

		int minutes = Mathf.FloorToInt(time / 60f);
		int seconds = Mathf.FloorToInt(time - minutes * 60);
		string text = string.Format("{0:00}", minutes) + ":" + string.Format("{0:00}", seconds);
		if (b)
		{
			int hundredths = Mathf.FloorToInt((time - minutes * 60 - seconds) * 100f);
			text += ":" + string.Format("{0:00}", hundredths);
		}
		return text;
	}

	/// <summary>
	/// A time gap without its sign (the caller puts it), minutes only when there are some:
	/// 3.5 gives 03:50, 65.25 gives 01:05:25.
	/// </summary>
	public static string transformTimePartial(float time)
	{
		time = Mathf.Abs(time);
		int minutes = Mathf.FloorToInt(time / 60f);
		int seconds = Mathf.FloorToInt(time - minutes * 60);
		int hundredths = Mathf.FloorToInt((time - minutes * 60 - seconds) * 100f);
		string text = string.Empty;
		if (minutes > 0)
		{
			text = string.Format("{0:00}", minutes) + ":";
		}
		return text + string.Format("{0:00}", seconds) + ":" + string.Format("{0:00}", hundredths);
	}

	/// <summary>
	/// A countdown in its two largest units, each in its own field (2d 05h, 05h 30m or 30m 10s), the
	/// other fields empty. A negative time is "no time" and shows dashes.
	/// </summary>
	public static void transformTimeDateFormat2(decimal time, TextMesh days, TextMesh hours, TextMesh minutes, TextMesh seconds)
	{
		string[] texts = countdownTexts(time);
		days.text = texts[0];
		hours.text = texts[1];
		minutes.text = texts[2];
		seconds.text = texts[3];
	}

	/// <summary>
	/// The same two units as transformTimeDateFormat2, always in the two middle fields, so a
	/// centred countdown stays centred.
	/// </summary>
	public static void transformTimeDateFormat2Center(decimal time, TextMesh days, TextMesh hours, TextMesh minutes, TextMesh seconds)
	{
		string[] texts = countdownTexts(time);
		int first = texts[0] != string.Empty ? 0 : (texts[1] != string.Empty ? 1 : 2);
		days.text = string.Empty;
		hours.text = texts[first];
		minutes.text = texts[first + 1];
		seconds.text = string.Empty;
	}

	/// <summary>
	/// Hours, minutes and seconds left, the two largest shown: 05h 30m or 30m 10s.
	/// </summary>
	public static void transformTimeHoursTimeSpanFormat2(TimeSpan t, TextMesh hours, TextMesh minutes, TextMesh seconds)
	{
		int h = (int)t.TotalHours;
		if (h > 0)
		{
			hours.text = h.ToString("00") + "h";
			minutes.text = t.Minutes.ToString("00") + "m";
			seconds.text = string.Empty;
		}
		else
		{
			hours.text = string.Empty;
			minutes.text = t.Minutes.ToString("00") + "m";
			seconds.text = t.Seconds.ToString("00") + "s";
		}
	}

	/// <summary>
	/// Texts for days, hours, minutes and seconds: the two largest units filled, the rest empty.
	/// </summary>
	static string[] countdownTexts(decimal time)
	{
		if (time < 0)
		{
			return new string[] { string.Empty, string.Empty, "--m", "--s" };
		}

		long total = (long)Math.Floor(time);
		long d = total / 86400;
		long h = total / 3600 % 24;
		long m = total / 60 % 60;
		long s = total % 60;

		if (d > 0)
			return new string[] { d + "d", h.ToString("00") + "h", string.Empty, string.Empty };
		if (h > 0)
			return new string[] { string.Empty, h.ToString("00") + "h", m.ToString("00") + "m", string.Empty };
		return new string[] { string.Empty, string.Empty, m.ToString("00") + "m", s.ToString("00") + "s" };
	}

	/// <summary>
	/// 1 when targetDir is to the right of fwd (seen from up), -1 to the left, 0 straight ahead
	/// or behind.
	/// </summary>
	public static int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		float dir = Vector3.Dot(Vector3.Cross(fwd, targetDir), up);
		if (dir > 0f)
			return 1;
		if (dir < 0f)
			return -1;
		return 0;
	}

	/// <summary>
	/// Waits t seconds (the buy animation) and closes the pop-up go.
	/// </summary>
	public static IEnumerator WaitForSetactive(float t, GameObject go)
	{
		bWaitingForSetActive = true;
		yield return new WaitForSeconds(t);
		// Cleared first: closing go stops this coroutine when it runs on a child of go.
		bWaitingForSetActive = false;
		go.SetActive(false);
	}

	/// <summary>
	/// Where the app keeps its files now.
	/// </summary>
	public static string GetInternalDataPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Where older Android versions kept the files, on the shared storage.
	/// </summary>
	public static string GetExternalDataPath()
	{
		return "/sdcard/Android/data/" + Application.bundleIdentifier + "/files";
	}

	// The desktop grants file and camera access to every program, so these hold and no request
	// has anything to ask.
	public static bool HavePermissionWriteExternalStorage()
	{
		return true;
	}

	public static bool HavePermissionCamera()
	{
		return true;
	}

	/// <summary>
	/// Answers at once with the access the desktop already gives, to the start scene when it waits.
	/// </summary>
	public static void RequestPermissionExternalStorage(bool fromSettings)
	{
		StartPermissions start = UnityEngine.Object.FindObjectOfType<StartPermissions>();
		if (start != null)
		{
			start.ReciveWriteExternalStorage("PERMISSION_GRANTED");
		}
	}

	public static void RequestPermissionCamera()
	{
		// Camera access is already given (HavePermissionCamera), so nothing is asked.
	}

	/// <summary>
	/// Opens the app's settings page (iOS settings URL).
	/// </summary>
	public static void GoToAppSettings()
	{
		Application.OpenURL("app-settings:");
	}

	/// <summary>
	/// Notes that the player chose to watch a rewarded video; PubliVideosManager shows it and runs
	/// its reward. Nothing else needs stopping for it on this platform.
	/// </summary>
	public static void PlayVideo()
	{
		Debug.Log("Rewarded video requested");
	}

	/// <summary>
	/// b true: makes circuit XML safe inside the server's JSON strings (escapes \ " and line
	/// breaks); false: turns such text back into the XML.
	/// </summary>
	public static string parseStringGamedonia(string s, bool b)
	{
		if (b)
		{
			return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
		}
		return s.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\\"", "\"").Replace("\\\\", "\\");
	}

	/// <summary>
	/// Reads a circuit slot from the XML that CircuitSlotManager.CreateXMLCircuitSlot writes.
	/// </summary>
	public static CircuitSlot ParseTrackXML(string xml)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(new StringReader(xml));
		XmlNode obj = xmlDoc.SelectSingleNode("//obj");

		// Circuits before version 2 have their start 2 units higher, as LevelsManager reads them.
		XmlNode versionNode = obj.Attributes.GetNamedItem("v");
		float version = (versionNode == null) ? 1 : Convert.ToSingle(versionNode.Value);

		string name = obj.Attributes.GetNamedItem("name").Value;
		string circuitName = string.Empty, creatorName = string.Empty, date = string.Empty;
		sbyte state = 0;
		int environmentID = 0, asset = 0, numPlayed = 0, angle = 0;
		Vector3 posMeta = Vector3.zero;
		List<float> times = new List<float>();
		List<TrackData> tracks = new List<TrackData>();

		foreach (XmlNode node in obj.ChildNodes)
		{
			if (node.Name == "data")
			{
				circuitName = node.Attributes.GetNamedItem("cname").Value;
				creatorName = node.Attributes.GetNamedItem("rname").Value;
				date = node.Attributes.GetNamedItem("date").Value;
				state = Convert.ToSByte(node.Attributes.GetNamedItem("state").Value);
				environmentID = Convert.ToInt32(node.Attributes.GetNamedItem("environmentID").Value);
				asset = Convert.ToInt32(node.Attributes.GetNamedItem("asset").Value);
				numPlayed = Convert.ToInt32(node.Attributes.GetNamedItem("numPlayed").Value);
				foreach (XmlNode timeNode in node.ChildNodes)
				{
					if (timeNode.Name == "Time")
						times.Add(Convert.ToSingle(timeNode.Attributes.GetNamedItem("time").Value));
				}
			}
			else if (node.Name == "position")
			{
				posMeta.x = Convert.ToSingle(node.Attributes.GetNamedItem("x").Value);
				posMeta.y = Convert.ToSingle(node.Attributes.GetNamedItem("y").Value);
				posMeta.z = Convert.ToSingle(node.Attributes.GetNamedItem("z").Value);
				if (version < 2)
					posMeta.y -= 2f;
			}
			else if (node.Name == "anglesalida")
			{
				angle = Convert.ToInt32(node.Attributes.GetNamedItem("angle").Value);
			}
			else if (node.Name == "track")
			{
				TrackData track = new TrackData();
				track.trackName = node.Attributes.GetNamedItem("name").Value;
				track.material = Convert.ToInt32(node.Attributes.GetNamedItem("material").Value);
				track.trap = node.Attributes.GetNamedItem("trap") != null ? node.Attributes.GetNamedItem("trap").Value : "0";
				track.fence = node.Attributes.GetNamedItem("fence") != null ? Convert.ToInt32(node.Attributes.GetNamedItem("fence").Value) : 1;
				tracks.Add(track);
			}
		}

		// A slot read back already holds its circuit: not a first time.
		CircuitSlot slot = new CircuitSlot();
		slot.createCircuitSlot(tracks, posMeta, angle, name, circuitName, creatorName, date, state, times, false, true, environmentID, asset, numPlayed);
		return slot;
	}
}
