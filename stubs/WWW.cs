// Stand-in for Unity's WWW (UnityEngine): really fetches over HTTP, through the proxy that the standard
// http_proxy setting names. The fetch is done when the constructor returns, so `yield return www` goes on
// at the next frame.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string data { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			try
			{
				using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				{
					var response = http.GetAsync(url).GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
			catch (Exception e) { error = e.Message; }
			isDone = true;
		}

		/// <summary>Takes the size of a PNG image from its header.</summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
			if (bytes == null || bytes.Length < 24 || Encoding.ASCII.GetString(bytes, 1, 3) != "PNG") return;
			texture.width = bytes[18] << 8 | bytes[19];
			texture.height = bytes[22] << 8 | bytes[23];
		}
	}
}
