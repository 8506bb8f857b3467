// Stands in for Unity's WWW: a real HTTP request through HttpClient, started in the constructor, awaited by coroutines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IYieldWait, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task task;
		string text_ = "", error_;
		Dictionary<string, string> headers_ = new Dictionary<string, string>();

		public string url { get; }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request;
			try
			{
				// Always a GET: postData is ignored here, while Unity's WWW sends a POST when it
				// is given data.
				request = new HttpRequestMessage(HttpMethod.Get, new Uri(url));
			}
			catch (Exception e) { error_ = e.Message; task = Task.CompletedTask; return; }
			if (headers != null)
				foreach (var h in headers)
					request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using HttpResponseMessage response = await client.SendAsync(request, cancel.Token);
				string body = await response.Content.ReadAsStringAsync(cancel.Token);
				var h = new Dictionary<string, string>();
				foreach (var p in response.Headers.Concat(response.Content.Headers)) h[p.Key.ToUpperInvariant()] = string.Join(", ", p.Value);
				h["STATUS"] = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}";
				headers_ = h;
				text_ = body;
				if (!response.IsSuccessStatusCode) error_ = $"{(int)response.StatusCode} {response.ReasonPhrase}";
			}
			catch (Exception e) { error_ = e.Message; }
		}

		public bool isDone => task.IsCompleted;
		public bool keepWaiting => !isDone;
		public string text => isDone ? text_ : "";
		public string error => isDone ? error_ : null;
		public Dictionary<string, string> responseHeaders => isDone ? headers_ : new Dictionary<string, string>();

		public void Dispose() => cancel.Cancel();

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
