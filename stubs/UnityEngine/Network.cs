// Stand-in for the Unity engine: WWW (a real HTTP request in the background) and WWWForm.
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool _done;
		public bool isDone { get { return _done; } }
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				// Every POST body is labelled form-urlencoded. A Content-Type in headers lands on
				// the request headers, which refuse content headers, so it is dropped, unlike
				// Unity.
				req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			foreach (DictionaryEntry h in headers) req.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = await client.SendAsync(req);
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { text = ""; error = e.Message; }
				_done = true;
			});
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}

	// Nothing adds fields to a form here, so its body is empty.
	public class WWWForm
	{
		public byte[] data { get { return new byte[0]; } }
	}
}
