// Stand-in for Unity 4's WWW: a real HTTP GET (or file:// read) on a background task; the host
// prints each request and its status. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data = new byte[0];
		string status;
		WWWForm form;
		public string url { get; private set; }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url)
		{
			this.url = url;
			task = Host.Background(() => Fetch(null));
		}
		/// <summary>A POST of the form's fields, url-encoded.</summary>
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			this.form = form;
			task = Host.Background(() => Fetch(form));
		}
		async Task Fetch(WWWForm form)
		{
			try
			{
				if (form != null)
				{
					// Unlike Unity's WWW, a POST here leaves responseHeaders empty.
					var post = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
					foreach (var h in form.headers) post.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using (HttpResponseMessage r = await client.SendAsync(post))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						status = ((int)r.StatusCode).ToString();
						if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
					return;
				}
				if (url.StartsWith("file://")) { data = File.ReadAllBytes(new Uri(url).LocalPath); status = "file"; return; }
				using (HttpResponseMessage r = await client.GetAsync(url))
				{
					data = await r.Content.ReadAsByteArrayAsync();
					foreach (var h in r.Headers.Concat(r.Content.Headers)) responseHeaders[h.Key] = string.Join(",", h.Value);
					status = ((int)r.StatusCode).ToString();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; status = "failed: " + e.Message; }
		}
		public bool isDone
		{
			get
			{
				if (!task.IsCompleted) return false;
				if (status != null) { Host.Print("HTTP " + (form == null ? "GET " : "POST ") + url + " -> " + status); status = null; }
				return true;
			}
		}
		/// <summary>
		/// Only 0 or 1 here, unlike Unity, which reports partial download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		/// <summary>
		/// An empty body here, unlike Unity, where Dispose aborts a request still running.
		/// </summary>
		public void Dispose() { }
	}
}

namespace UnityEngine
{
	public partial class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
