// Stand-in for WWW, UnityWebRequest and JsonUtility: real fetches (http(s) over the network,
// file:// from disk) and JSON mapped to fields by exact name.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking {
	public class UnityWebRequest {
		static readonly HttpClient http = new HttpClient();
		string url;
		Task<byte[]> task;
		CancellationTokenSource abort = new CancellationTokenSource();

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }
		public void SendWebRequest() { task = Fetch(url, abort.Token); }
		public void Abort() { abort.Cancel(); }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
		public byte[] data { get { return task.Result; } }

		static async Task<byte[]> Fetch(string url, CancellationToken token) {
			Uri uri = new Uri(url);
			if (uri.IsFile) return await File.ReadAllBytesAsync(uri.LocalPath, token);
			HttpResponseMessage response = await http.GetAsync(uri, token);
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsByteArrayAsync(token);
		}
	}
}

namespace UnityEngine {
	public class WWW : IDisposable {
		Networking.UnityWebRequest request;

		public WWW(string url) {
			request = Networking.UnityWebRequest.Get(url);
			request.SendWebRequest();
		}
		public bool isDone { get { return request.isDone; } }
		public string error { get { return request.isDone ? request.error : null; } }
		public byte[] bytes { get { return request.data; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadPNG(bytes); }
		public void Dispose() { request.Abort(); }
	}

	public static class JsonUtility {
		/// <summary>
		/// Fills public fields and public properties only; Unity's JsonUtility also fills private
		/// fields marked [SerializeField] and ignores properties.
		/// </summary>
		public static T FromJson<T>(string json) {
			return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
		}
	}
}
