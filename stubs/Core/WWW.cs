// Stand-in for the Unity engine's WWW: a file path (or file:// URL) is read from disk at once; http(s) is fetched in the background.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool done;
		byte[] data = new byte[0];

		public WWW(string url)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				Task.Run(() => Fetch(url));
			else
			{
				string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
				try { data = File.ReadAllBytes(path); }
				catch (Exception e) { error = e.Message; }
				done = true;
			}
		}

		async Task Fetch(string url)
		{
			try
			{
				HttpResponseMessage response = await http.GetAsync(url);
				data = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
			done = true;
		}

		public bool isDone { get { return done; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		/// <summary>Null when the request succeeded.</summary>
		public string error { get; private set; }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
