// Stand-in for the Unity engine's WWW, WWWForm and Ping (UnityEngine), written for this project: real HTTP, game hosts sent to STUB_SERVER_URL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking { class Unused { } }

namespace UnityEngine
{
	/// <summary>
	/// Sends each request on a thread-pool task through one shared HttpClient, as POST when body
	/// data is given and as GET otherwise. The request counts in pending until its response or
	/// error is stored. isDone becomes true only after that and once a later frame has begun.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
		// Requests and pings in flight; a frame waits for them (StubEngine.Step), so timeouts count frames, not machine load.
		internal static int pending;
		volatile bool done;
		byte[] data = new byte[0];
		Texture2D textureValue;
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Interlocked.Increment(ref pending);
			Task.Run(() => send(url, postData, headers));
		}

		// https://HOST/PATH is requested as $STUB_SERVER_URL/HOST/PATH.
		static string Rewrite(string url)
		{
			string server = Environment.GetEnvironmentVariable("STUB_SERVER_URL");
			if (string.IsNullOrEmpty(server) || url.StartsWith(server)) return url;
			foreach (string scheme in new[] { "https://", "http://" })
				if (url.StartsWith(scheme)) return server.TrimEnd('/') + "/" + url.Substring(scheme.Length);
			return url;
		}

		async Task send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Rewrite(url));
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var header in headers)
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					var received = new Dictionary<string, string>();
					foreach (var header in response.Headers.Concat(response.Content.Headers))
						received[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					received["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					responseHeaders = received;
					if ((int)response.StatusCode >= 400) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
			done = true;
			Interlocked.Decrement(ref WWW.pending);
		}

		// As in Unity, a request is never seen done in the frame that started it.
		readonly int startFrame = Time.frameCount;
		public bool isDone { get { return done && Time.frameCount > startFrame; } }
		public byte[] bytes { get { return data; } }
		public int size { get { return data.Length; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public Texture2D texture
		{
			get
			{
				if (textureValue == null)
				{
					textureValue = new Texture2D(2, 2);
					textureValue.LoadImage(data);
				}
				return textureValue;
			}
		}
		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(data); }
		/// <summary>
		/// Does nothing here, so the request keeps running, while in Unity Dispose aborts it.
		/// </summary>
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); }
		}
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	// Pings the address STUB_PING_ADDRESS names (127.0.0.1 when unset), never the one in the code.
	public sealed class Ping
	{
		volatile bool done;
		readonly int startFrame = Time.frameCount;

		public Ping(string address)
		{
			string ip = Environment.GetEnvironmentVariable("STUB_PING_ADDRESS") ?? "127.0.0.1";
			Interlocked.Increment(ref WWW.pending);
			new Thread(() =>
			{
				try { new System.Net.NetworkInformation.Ping().Send(ip, 2000); }
				catch (Exception) { }
				done = true;
				Interlocked.Decrement(ref WWW.pending);
			}) { IsBackground = true }.Start();
		}
		public bool isDone { get { return done && Time.frameCount > startFrame; } }
	}
}
