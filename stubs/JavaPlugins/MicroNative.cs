// Stands in for the Java class com.telrenex.microsupport.MicroNative (analytics uploader): caches packs as files and PUTs them as JSON.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace com.telrenex.microsupport
{
	/// <summary>
	/// Packs are files in &lt;persistentDataPath&gt;/MicroNative, sent in the order cached by a background task
	/// (one upload pass at a time). 200, 400 and 409 remove a pack; any other answer or no answer keeps it.
	/// </summary>
	public class MicroNative
	{
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		private static readonly object gate = new object();
		private static Task uploads = Task.CompletedTask;
		private static long packCount;

		private readonly string folder = Path.Combine(Application.persistentDataPath, "MicroNative");
		private string url;

		public void ClearAlarmAndInit(string url)
		{
			this.url = url;
		}

		/// <summary>Caches the pack; sends the cached packs now when asked, else they wait for the next call that sends.</summary>
		public void CachePackForUpload(string json, bool sendToServer)
		{
			Directory.CreateDirectory(folder);
			string name = Path.Combine(folder, DateTime.UtcNow.Ticks.ToString("D19") + "-" + Interlocked.Increment(ref packCount).ToString("D9"));
			File.WriteAllText(name + ".tmp", json);
			File.Move(name + ".tmp", name + ".json");
			if (sendToServer)
				SendCachedPacks();
		}

		public void OnApplicationGoBackgroundFocus()
		{
			SendCachedPacks();
		}

		private void SendCachedPacks()
		{
			string target = url, source = folder;
			if (string.IsNullOrEmpty(target))
				return;
			lock (gate)
				uploads = uploads.ContinueWith(_ => Upload(target, source)).Unwrap();
		}

		private static async Task Upload(string url, string folder)
		{
			if (!Directory.Exists(folder))
				return;
			string[] packs = Directory.GetFiles(folder, "*.json");
			Array.Sort(packs, StringComparer.Ordinal);
			foreach (string pack in packs)
			{
				try
				{
					using (StringContent content = new StringContent(File.ReadAllText(pack)))
					{
						content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						using (HttpResponseMessage response = await http.PutAsync(url, content))
						{
							int code = (int)response.StatusCode;
							if (code == 200 || code == 400 || code == 409)
								File.Delete(pack);
						}
					}
				}
				catch (Exception)
				{
					return; // no connection: the packs wait for the next send
				}
			}
		}
	}
}
