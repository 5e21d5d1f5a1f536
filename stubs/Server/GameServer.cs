// Stand-in for the game's own server (ServerHandler.baseGHServerURL): a plain HTTP server on
// 127.0.0.1, on a free port. Not the real server. It keeps the ad rewards the host part credits for a
// device (sha1Mac, else imei) and app bundle, and the last rated version each device posted.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class GameServer : IDisposable {
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, float[]> rewards = new Dictionary<string, float[]>();
	readonly Dictionary<string, string> ratedVersions = new Dictionary<string, string>();

	// "http://127.0.0.1:<port>/", for ServerHandler.baseGHServerURL.
	public string url { get; }

	GameServer() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(Serve);
	}

	public static GameServer Start() { return new GameServer(); }

	// Host part: the ad network reported a reward for the device and app bundle.
	public void CreditAdsReward(string iDevice, string iAppBundle, float iCoins, float iDiamonds) {
		lock (rewards) {
			float[] reward = Reward(iDevice + "/" + iAppBundle);
			reward[0] += iCoins;
			reward[1] += iDiamonds;
		}
	}

	// The version the device last posted as rated, or null.
	public string LastRatedVersion(string iDevice) {
		lock (rewards) { return ratedVersions.GetValueOrDefault(iDevice); }
	}

	public void Dispose() { listener.Close(); }

	float[] Reward(string key) {
		if (!rewards.ContainsKey(key)) rewards[key] = new float[2];
		return rewards[key];
	}

	async Task Serve() {
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			string answer = Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body));
			if (answer == null) context.Response.StatusCode = 404;
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "Not found");
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	string Answer(string path, NameValueCollection form) {
		string device = string.IsNullOrEmpty(form["sha1Mac"]) ? form["imei"] : form["sha1Mac"];
		lock (rewards) {
			if (path == "/FlurryGetRewards.php") {
				float[] reward = Reward(device + "/" + form["appBundle"]);
				bool clear = form["needToClear"] == "1";
				string answer = JsonSerializer.Serialize(new Dictionary<string, object> {
					{ "adsRewardCoins", reward[0] }, { "adsRewardDiamonds", reward[1] },
					{ "returnLog", clear ? "rewards given and cleared" : "rewards given" } });
				if (clear) reward[0] = reward[1] = 0;
				return answer;
			}
			if (path == "/UpdatePlayerLastRatedVersion.php") {
				ratedVersions[device] = form["version"];
				return "OK";
			}
		}
		return null;
	}
}
