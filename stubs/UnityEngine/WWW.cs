// Stand-in for the Unity engine: WWW and WWWForm, real HTTP through HttpClient (which honours the
// HTTP_PROXY setting). A coroutine that yields a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public class WWW
	{
		static HttpClient client;
		readonly Task request;

		public string url { get; }
		public string text { get; private set; } = string.Empty;
		/// <summary>
		/// Null when the request succeeded.
		/// </summary>
		public string error { get; private set; }

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			client ??= new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			request = Send(form);
		}

		async Task Send(WWWForm form)
		{
			try
			{
				using HttpResponseMessage response = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string data { get { return text; } }
		public bool isDone { get { return request.IsCompleted; } }
	}
}
