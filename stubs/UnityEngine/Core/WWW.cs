// Stand-in for Unity's WWW and WWWForm. No network: file:// URLs read files, a host registered by the
// host program (the server stand-ins) answers in-process, any other host ends with an error.
// Every request completes at the start of a later frame, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly Dictionary<string, Func<string, Dictionary<string, string>, string>> hosts = new Dictionary<string, Func<string, Dictionary<string, string>, string>>();

		/// <summary>Requests whose URL host equals host go to handler(url, form fields or null); its result is www.text, an exception it throws is www.error.</summary>
		public static void RegisterHost(string host, Func<string, Dictionary<string, string>, string> handler) { hosts[host] = handler; }
		public static void ClearHosts() { hosts.Clear(); }

		readonly Dictionary<string, string> fields;
		byte[] data;
		Texture2D tex;
		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
		/// <summary>The response decoded as PNG/JPEG; null if it is not an image.</summary>
		public Texture2D texture
		{
			get
			{
				if (tex == null && data != null) { var t = new Texture2D(2, 2); if (t.LoadImage(data)) tex = t; }
				return tex;
			}
		}

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			fields = form?.fields;
			EngineLoop.requests.Add(this);
		}

		internal void Complete()
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) error = "<url> malformed";
				else if (uri.IsFile)
				{
					if (File.Exists(uri.LocalPath)) data = File.ReadAllBytes(uri.LocalPath);
					else error = "Couldn't open file " + uri.LocalPath;
				}
				else if (hosts.TryGetValue(uri.Host, out var handler)) data = Encoding.UTF8.GetBytes(handler(url, fields) ?? "");
				else error = "Could not resolve host: " + uri.Host;
			}
			catch (Exception ex) { error = ex.Message; data = null; }
			isDone = true;
		}

		public void Dispose() { }
	}

	public class WWWForm
	{
		/// <summary>The fields in the order added (read by the server stand-ins).</summary>
		public Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value ?? ""; }
		public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
	}
}
