// Stand-in for the engine's WWW, WWWForm and AssetBundle: real HTTP requests made with .NET's HttpClient, which honours the HTTP proxy setting.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	/// <summary>Holds nothing: it stands for a downloaded bundle.</summary>
	public class AssetBundle : Object {
	}

	/// <summary>
	/// A GET, or a POST of a form's fields (form-urlencoded), started at construction and left to
	/// run; a coroutine that yields it waits until isDone. Until then error is null and the body
	/// is empty.
	/// </summary>
	public class WWW {
		static HttpClient client;
		static IWebProxy clientProxy;
		static readonly object gate = new object();

		readonly Task<Reply> request;
		AssetBundle bundle;

		class Reply {
			public byte[] body = new byte[0];
			public string error;
		}

		public WWW(string url) {
			request = Start(() => new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form) {
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>(form.fields);
			request = Start(() => new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(fields) });
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) {
			return new WWW(url);
		}

		public bool isDone { get { return request.IsCompleted; } }

		/// <summary>Null after a 2xx answer; else e.g. "404 Not Found", or why the request failed.</summary>
		public string error { get { return isDone ? request.Result.error : null; } }


		public string text {
			get {
				byte[] b = isDone ? request.Result.body : new byte[0];
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		/// <summary>A new texture sized from the PNG header of the body; 0 x 0 when it is not a PNG.</summary>
		public Texture2D texture {
			get {
				byte[] b = isDone ? request.Result.body : new byte[0];
				byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
				bool png = b.Length >= 24;
				for (int i = 0; png && i < signature.Length; i++) {
					png = b[i] == signature[i];
				}
				return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(0, 0);
			}
		}

		/// <summary>The bundle of a successful download, else null.</summary>
		public AssetBundle assetBundle {
			get {
				if (!isDone || error != null) {
					return null;
				}
				if (bundle == null) {
					bundle = new AssetBundle();
				}
				return bundle;
			}
		}

		static int BigEndian(byte[] b, int at) {
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		// A new client is made when HttpClient.DefaultProxy has been replaced since the last one.
		static HttpClient Client() {
			lock (gate) {
				IWebProxy proxy = HttpClient.DefaultProxy;
				if (client == null || !ReferenceEquals(proxy, clientProxy)) {
					client = new HttpClient();
					clientProxy = proxy;
				}
				return client;
			}
		}

		static Task<Reply> Start(Func<HttpRequestMessage> make) {
			HttpClient http = Client();
			return Task.Run(() => Send(http, make));
		}

		static async Task<Reply> Send(HttpClient http, Func<HttpRequestMessage> make) {
			Reply reply = new Reply();
			try {
				using (HttpRequestMessage message = make())
				using (HttpResponseMessage response = await http.SendAsync(message).ConfigureAwait(false)) {
					reply.body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) {
						reply.error = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
					}
				}
			} catch (Exception e) {
				reply.error = e.Message;
			}
			return reply;
		}
	}
}
