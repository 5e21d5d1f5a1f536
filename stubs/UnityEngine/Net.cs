// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm over HttpClient. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A GET, or a form POST, connecting directly (no proxy). A coroutine that yields it waits for the
	// answer within its next frame.
	public class WWW {
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] body = new byte[0];

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			this.url = url;
			task = Fetch(form);
		}

		public string url { get; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get; private set; }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		async Task Fetch(WWWForm form) {
			try {
				using (HttpResponseMessage r = form == null ? await http.GetAsync(url).ConfigureAwait(false)
						: await http.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false)) {
					body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; }
		}

		internal void Wait() { task.Wait(); }
	}
}
