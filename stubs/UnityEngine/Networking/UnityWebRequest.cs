// Stand-in for the Unity engine: UnityEngine.Networking; the HTTP exchange runs to the end inside SendWebRequest.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
	public sealed class UploadHandlerRaw
	{
		internal readonly byte[] data;
		public string contentType { get; set; }

		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}

	public class DownloadHandler
	{
		public byte[] data { get; internal set; }
		/// <summary>
		/// Always decoded as UTF-8 here, while Unity's handler takes the charset from the
		/// response's Content-Type header when one is given.
		/// </summary>
		public string text => data == null ? null : Encoding.UTF8.GetString(data);
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		bool sent;

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		public UploadHandlerRaw uploadHandler { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

		public void SetRequestHeader(string name, string value) { headers[name] = value; }

		// Already done when returned: a coroutine that yields it resumes on the next frame.
		public AsyncOperation SendWebRequest()
		{
			if (sent)
				throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
			sent = true;
			Exchange();
			return new AsyncOperation { isDone = true };
		}

		void Exchange()
		{
			using var request = new HttpRequestMessage(new HttpMethod(method), url);
			if (uploadHandler != null)
			{
				request.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
				if (uploadHandler.contentType != null)
					request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
			}
			foreach (KeyValuePair<string, string> h in headers)
			{
				if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
					request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
				else
					request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			using var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
			try
			{
				using HttpResponseMessage response = client.Send(request, HttpCompletionOption.ResponseContentRead, cts.Token);
				responseCode = (long)response.StatusCode;
				byte[] body = response.Content.ReadAsByteArrayAsync(cts.Token).GetAwaiter().GetResult();
				if (downloadHandler != null)
					downloadHandler.data = body;
				if (responseCode >= 400)
				{
					isHttpError = true;
					error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
			{
				isNetworkError = true;
				responseCode = 0;
				// Every HttpRequestException, whatever its cause, gets this one message, while
				// Unity gives some causes, such as a host name that cannot be resolved, their own
				// text.
				error = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host";
			}
		}

		// Nothing native to free: the response is already read.
		public void Dispose() { }
	}
}
