// Stands in for the Unity engine: WWW and WWWForm, real HTTP requests run in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
	}

	// GET, or POST of the form's fields url-encoded in the order added; error is null on a 2xx answer.
	public class WWW {
		static readonly HttpClient client = new HttpClient();
		volatile bool finished;
		string body = string.Empty, failure;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			Task.Run(async () => {
				try {
					HttpResponseMessage response = form == null
						? await client.GetAsync(url)
						: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (Exception e) {
					failure = e.InnerException != null ? e.InnerException.Message : e.Message;
				}
				finished = true;
			});
		}

		public bool isDone { get { return finished; } }
		public string text { get { return finished ? body : string.Empty; } }
		public string error { get { return finished ? failure : null; } }
	}
}
