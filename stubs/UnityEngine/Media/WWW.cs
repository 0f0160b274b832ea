// Stand-in for UnityEngine.WWW: LoadFromCacheOrDownload makes a real HTTP GET in the background and keeps the bytes in a cache folder.
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Fetches a url on a background task, or reads it from a cache file keyed by the url's SHA-1
	/// and version, setting done last; unlike Unity, whose WWW has a public constructor, this one
	/// is private.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		volatile float got;

		public string url { get; }
		public bool isDone => done;
		public float progress => got;
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public override bool keepWaiting => !done;

		WWW(string url) { this.url = url; }

		// The cache lives under persistentDataPath/UnityCache, one file per url and version; a repeat is served from there.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var www = new WWW(url);
			string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
			string path = Path.Combine(Application.persistentDataPath, "UnityCache", hash + "_" + version);
			if (File.Exists(path))
			{
				www.bytes = File.ReadAllBytes(path);
				www.got = 1f;
				www.done = true;
			}
			else Task.Run(() => www.download(path));
			return www;
		}

		async Task download(string path)
		{
			try
			{
				using (HttpResponseMessage response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
				{
					if (!response.IsSuccessStatusCode) { error = (int)response.StatusCode + " " + response.ReasonPhrase; return; }
					long total = response.Content.Headers.ContentLength ?? -1;
					var data = new MemoryStream();
					using (Stream stream = await response.Content.ReadAsStreamAsync())
					{
						var buffer = new byte[81920];
						int n;
						while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
						{
							data.Write(buffer, 0, n);
							if (total > 0) got = Math.Min(1f, (float)data.Length / total);
						}
					}
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					File.WriteAllBytes(path, data.ToArray());
					bytes = data.ToArray();
					got = 1f;
				}
			}
			catch (Exception e) { error = e.Message; }
			finally { done = true; }
		}
	}
}
