// Stand-in for the UniWeb plug-in's HTTP.Request (a Unity asset, not served as a package): the
// members the downloaders call, handing the request on to HttpClient on a background task.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class Request
	{
		static readonly HttpClient client = new HttpClient();
		readonly HttpRequestMessage message;
		Task task;
		bool reported;
		public Response response;
		public Exception exception;

		/// <summary>
		/// useCache is ignored, so every request goes to the network, whereas UniWeb can answer a
		/// request from its disk cache.
		/// </summary>
		public Request(string method, string uri, bool useCache)
		{
			message = new HttpRequestMessage(new HttpMethod(method), uri);
		}

		public void SetHeader(string name, string value) { message.Headers.Remove(name); message.Headers.Add(name, value); }

		public void Send()
		{
			task = Host.Background(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await client.SendAsync(message))
						response = new Response { status = (int)r.StatusCode, Bytes = await r.Content.ReadAsByteArrayAsync(),
							headers = r.Headers.Concat(r.Content.Headers).ToDictionary(h => h.Key, h => string.Join(",", h.Value)) };
				}
				catch (Exception e) { exception = e; }
			});
		}

		public bool isDone
		{
			get
			{
				if (task == null || !task.IsCompleted) return false;
				if (!reported) { reported = true; Host.Print("HTTP " + message.Method + " " + message.RequestUri + " -> " + (exception != null ? "failed: " + exception.Message : response.status.ToString())); }
				return true;
			}
		}
		public float Progress { get { return isDone ? 1f : 0f; } }
	}

	public class Response
	{
		public int status;
		public byte[] Bytes;
		internal Dictionary<string, string> headers;
		public string Text { get { return System.Text.Encoding.UTF8.GetString(Bytes); } }
		public List<string> AvailableHeaders() { return headers.Keys.ToList(); }
		public string GetHeader(string name) { return headers.TryGetValue(name, out string v) ? v : string.Empty; }
	}
}
