// Stand-in for the game's servers (game server, announcement host, portal API, image hosts), written for this project.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Server
{
	/// <summary>
	/// One HTTP server on 127.0.0.1. A request for `$BASE/HOST/PATH` answers what the code's
	/// `https://HOST/PATH` asks for. The catalogue is read from the JSON files of the data folder
	/// (env STUB_SERVER_DATA, default Server/data beside the program) at each request; accounts,
	/// saves, claims, redeemed codes, video counts and daily rewards are kept in memory until Reset.
	/// </summary>
	public static class StandInServer
	{
		const int RewardInterval = 79200;
		static readonly string[] imageHosts = { "res.gameportal.example", "asset.gameportal.example", "asset.example", "assets.example" };
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		static readonly object gate = new object();
		static string baseUrl;

		static JsonArray accounts;
		static Dictionary<string, JsonObject> saves = new Dictionary<string, JsonObject>();
		static Dictionary<string, List<JsonObject>> claims = new Dictionary<string, List<JsonObject>>();
		static HashSet<string> redeemedCodes = new HashSet<string>();
		static HashSet<string> videoKeys = new HashSet<string>();
		static Dictionary<string, (string day, int count)> videos = new Dictionary<string, (string, int)>();
		static Dictionary<string, long> nextRewardTimes = new Dictionary<string, long>();
		static Dictionary<string, (DateTime time, int gcoin, int xp, int levels)> lastRewards = new Dictionary<string, (DateTime, int, int, int)>();
		static HashSet<string> deliveredMessages = new HashSet<string>();
		static int nextClaimId = 1;
		/// <summary>The product ids of the purchase transactions posted to the game server, until Reset.</summary>
		public static readonly List<string> transactions = new List<string>();

		public static string Start()
		{
			lock (gate)
			{
				if (baseUrl != null) { return baseUrl; }
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				listener.Start();
				new Thread(() => serve(listener)) { IsBackground = true }.Start();
				return baseUrl = "http://127.0.0.1:" + port;
			}
		}

		public static void Reset()
		{
			lock (gate)
			{
				accounts = null;
				saves.Clear();
				claims.Clear();
				redeemedCodes.Clear();
				videoKeys.Clear();
				videos.Clear();
				nextRewardTimes.Clear();
				lastRewards.Clear();
				deliveredMessages.Clear();
				transactions.Clear();
			}
		}

		static void serve(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				// A caller that hung up loses only its own answer.
				try { answer(context); }
				catch (Exception) { }
			}
		}

		static void answer(HttpListenerContext context)
		{
			string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/', 2);
			string host = parts[0];
			string path = parts.Length > 1 ? parts[1] : string.Empty;
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			byte[] body;
			try
			{
				if (imageHosts.Contains(host))
				{
					context.Response.ContentType = "image/png";
					body = blankPng;
				}
				else
				{
					string text;
					lock (gate) { text = route(host, path, form); }
					if (text == null)
					{
						context.Response.StatusCode = 404;
						text = "{\"Error\":1,\"Msg\":\"Not found\",\"error\":true,\"msg\":\"Not found\"}";
					}
					context.Response.ContentType = "application/json";
					body = Encoding.UTF8.GetBytes(text);
				}
			}
			catch (Exception e)
			{
				context.Response.StatusCode = 500;
				body = Encoding.UTF8.GetBytes(e.ToString());
			}
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		static string route(string host, string path, NameValueCollection form)
		{
			switch (host)
			{
				case "api.example":
					return gameServer(path, form);
				case "graph.games-portal.example":
					if (path.StartsWith("getannouncements/")) { return read("announcements.json"); }
					if (path.StartsWith("exit_banner/")) { return read("exit_banner.json"); }
					return null;
				case "api.gameportal.example":
					return portal(path, form);
			}
			return null;
		}

		/// <summary>
		/// The game server: errors are {"Error":1,"Msg":...}, as NetworkManager.checkError reads them.
		/// </summary>
		static string gameServer(string path, NameValueCollection form)
		{
			if (path.StartsWith("api/version/")) { return read("version.json"); }
			if (path == "api/inbox/get")
			{
				// The game has no delete call, so each message is handed to a receiver once.
				string receiver = form["receiver_fbid"] ?? form["receiver_gb_token"];
				JsonArray messages = new JsonArray();
				foreach (JsonNode message in load("inbox.json").AsArray())
				{
					if (deliveredMessages.Add(receiver + "/" + message["MessageId"])) { messages.Add(message.DeepClone()); }
				}
				return messages.ToJsonString();
			}
			string token = form["token"];
			if (account(token) == null) { return "{\"Error\":1,\"Msg\":\"Calbevia user not found\"}"; }
			JsonObject save;
			switch (path)
			{
				case "api/player/login":
					saves.TryGetValue(token, out save);
					return (save ?? new JsonObject { ["SaveId"] = null, ["Data"] = null }).ToJsonString();
				case "api/player/savedata":
					if (saves.TryGetValue(token, out save) && (string)save["SaveId"] != form["save_id"] && form["overwrite"] != "1")
					{
						return new JsonObject { ["Saved"] = 0, ["SaveId"] = save["SaveId"].DeepClone(), ["Data"] = save["Data"]?.DeepClone() }.ToJsonString();
					}
					// The posted save is a JSON text; it is kept as JSON so player/login can answer it as an object.
					saves[token] = new JsonObject { ["SaveId"] = form["save_id"], ["Data"] = JsonNode.Parse(form["data"]) };
					return new JsonObject { ["Saved"] = 1, ["SaveId"] = form["save_id"] }.ToJsonString();
				case "api/transaction":
					transactions.Add(form["ProductId"]);
					return new JsonObject { ["Saved"] = 1, ["OrderId"] = form["OrderId"] }.ToJsonString();
			}
			return null;
		}

		/// <summary>
		/// The portal API: errors are {"error":true,"msg":...}, as Calbevia.HasError reads them.
		/// </summary>
		static string portal(string path, NameValueCollection form)
		{
			switch (path)
			{
				case "games": case "platforms": case "locales": case "achievements": case "offers":
				case "purchases": case "xptable": case "vungle_constants": case "translations":
					return read(path + ".json");
				case "login":
					JsonNode found = accountList().FirstOrDefault(a => string.Equals((string)a["Email"], form["email"], StringComparison.OrdinalIgnoreCase) && (string)a["Password"] == form["password"]);
					return found == null ? error("Invalid email or password") : new JsonObject { ["Token"] = (string)found["Token"] }.ToJsonString();
				case "login/facebook":
					// A Facebook token of an account in the data signs into it; another one gets a new account.
					string facebookToken = form["facebook_token"];
					if (string.IsNullOrEmpty(facebookToken)) { return error("Invalid Facebook token"); }
					found = accountList().FirstOrDefault(a => (string)a["FacebookToken"] == facebookToken);
					if (found == null)
					{
						found = new JsonObject { ["Id"] = 1001 + accountList().Count, ["FacebookToken"] = facebookToken, ["Token"] = "token-fb-" + facebookToken, ["Name"] = "Facebook player", ["Level"] = 1, ["Xp"] = 0, ["SocialCoins"] = 0, ["TotalGcashGain"] = 0, ["TotalGcashRemain"] = 0, ["EmailVerified"] = true, ["Games"] = new JsonArray() };
						accountList().Add(found);
					}
					return new JsonObject { ["Token"] = (string)found["Token"] }.ToJsonString();
			}
			string token = form["token"];
			JsonObject user = account(token);
			if (user == null) { return error("not found"); }
			switch (path)
			{
				case "me":
					return me(token, user);
				case "me/achievement":
					return new JsonArray(claimsOf(token).Select(c => c.DeepClone()).ToArray()).ToJsonString();
				case "me/game":
					return user["Games"].ToJsonString();
				case "me/user_reward":
					return userReward(token, user);
				case "me/achievement/collect":
					return collect(token, user, form["key"]);
				case "me/video/beforewatch":
					if (watchedToday(token) >= number(load("vungle_constants.json")["DailyLimit"])) { return error("Daily limit reached"); }
					string videoKey = Guid.NewGuid().ToString("N");
					videoKeys.Add(token + "/" + videoKey);
					return new JsonObject { ["VideoKey"] = videoKey }.ToJsonString();
				case "me/video/afterwatch":
					if (!videoKeys.Remove(token + "/" + form["video_key"])) { return error("No video reward"); }
					JsonNode constants = load("vungle_constants.json");
					int watched = watchedToday(token);
					if (watched >= number(constants["DailyLimit"])) { return error("Daily limit reached"); }
					add(user, "SocialCoins", number(constants["RewardAmt"]));
					videos[token] = (today(), watched + 1);
					return new JsonObject { ["Gcoin"] = number(constants["RewardAmt"]), ["WatchedToday"] = watched + 1 }.ToJsonString();
				case "me/purchase":
					return purchase(user, form["key"]);
				case "me/promo_code/claim":
					string code = (form["code"] ?? string.Empty).Trim();
					JsonNode promo = load("promo_codes.json").AsArray().FirstOrDefault(p => (string)p["Code"] == code);
					if (promo == null) { return error("Invalid Promo Code"); }
					if (!redeemedCodes.Add(token + "/" + code)) { return error("Cannot Redeem Twice"); }
					JsonObject reward = promo.DeepClone().AsObject();
					reward.Remove("Code");
					return reward.ToJsonString();
				case "me/support":
					if (string.IsNullOrWhiteSpace(form["email"]) || string.IsNullOrWhiteSpace(form["message"])) { return error("Please fill in all fields"); }
					return new JsonObject { ["Sent"] = 1 }.ToJsonString();
			}
			return null;
		}

		/// <summary>
		/// The account without its password, tokens and games. Calbevia adds the daily reward that
		/// me/user_reward answers in the same load to what `me` answers, so a reward given in the
		/// last two seconds (the same load, whichever of the two calls came first) is left out of
		/// the first `me` after it.
		/// </summary>
		static string me(string token, JsonObject user)
		{
			JsonObject answer = user.DeepClone().AsObject();
			answer.Remove("Password");
			answer.Remove("Token");
			answer.Remove("Games");
			answer.Remove("FacebookToken");
			answer["WatchedToday"] = watchedToday(token);
			if (lastRewards.Remove(token, out var last) && DateTime.UtcNow - last.time < TimeSpan.FromSeconds(2))
			{
				add(answer, "SocialCoins", -last.gcoin);
				add(answer, "Xp", -last.xp);
				add(answer, "Level", -last.levels);
			}
			return answer.ToJsonString();
		}

		/// <summary>
		/// The daily reward: gcoins and XP (a level up when the XP passes the level's Xp, as
		/// Calbevia.GiveUserReward counts it) once every 22 hours.
		/// </summary>
		static string userReward(string token, JsonObject user)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			nextRewardTimes.TryGetValue(token, out long next);
			JsonArray events = new JsonArray();
			if (now >= next)
			{
				JsonNode reward = load("daily_reward.json");
				int gcoin = number(reward["Gcoin"]);
				int xp = number(reward["Xp"]);
				add(user, "SocialCoins", gcoin);
				add(user, "Xp", xp);
				JsonNode row = load("xptable.json").AsArray().FirstOrDefault(r => number(r["Level"]) == number(user["Level"]));
				int levels = row != null && number(user["Xp"]) > number(row["Xp"]) ? 1 : 0;
				add(user, "Level", levels);
				lastRewards[token] = (DateTime.UtcNow, gcoin, xp, levels);
				next = now + RewardInterval;
				nextRewardTimes[token] = next;
				// The events come in the order of daily_reward.json's keys.
				foreach (var field in reward.AsObject())
				{
					events.Add(new JsonObject { ["Id"] = field.Key == "Gcoin" ? "gcoin_reward_interval" : "daily_xp_reward", ["Amount"] = number(field.Value) });
				}
			}
			return new JsonObject { ["CurrentTime"] = now, ["NextRewardTime"] = next, ["RewardEvents"] = events }.ToJsonString();
		}

		static string collect(string token, JsonObject user, string key)
		{
			JsonNode achievement = load("achievements.json").AsArray().FirstOrDefault(a => (string)a["Key"] == key);
			if (achievement == null) { return error("Invalid Achievement"); }
			int achievementId = number(achievement["Id"]);
			List<JsonObject> owned = claimsOf(token);
			if (owned.Any(c => number(c["AchievementId"]) == achievementId)) { return error("Cannot Redeem Twice"); }
			int qty = number(achievement["Qty"]);
			switch ((string)achievement["Type"])
			{
				case "GCOIN":
					add(user, "SocialCoins", qty);
					break;
				case "GCASH":
					add(user, "TotalGcashGain", qty);
					add(user, "TotalGcashRemain", qty);
					break;
			}
			JsonObject claim = new JsonObject { ["Id"] = nextClaimId++, ["UserId"] = user["Id"].DeepClone(), ["GameId"] = achievement["GameId"].DeepClone(), ["AchievementId"] = achievementId };
			owned.Add(claim);
			return new JsonObject { ["Id"] = claim["Id"].DeepClone(), ["Achievement"] = achievement.DeepClone() }.ToJsonString();
		}

		static string purchase(JsonObject user, string key)
		{
			JsonNode item = load("purchases.json").AsArray().FirstOrDefault(p => (string)p["ItemKey"] == key);
			if (item == null) { return error("Invalid Item"); }
			int costGcoin = number(item["CostGcoin"]);
			int costGcash = number(item["CostGcash"]);
			if (costGcoin > 0)
			{
				if (number(user["SocialCoins"]) < costGcoin) { return error("Insufficient Gcoins"); }
				add(user, "SocialCoins", -costGcoin);
			}
			else if (costGcash > 0)
			{
				if (number(user["TotalGcashRemain"]) < costGcash) { return error("Insufficient Gcash"); }
				add(user, "TotalGcashRemain", -costGcash);
			}
			return new JsonObject { ["ReceiveAmt"] = item["ReceiveAmt"]?.DeepClone(), ["ReceiveUnit"] = item["ReceiveUnit"]?.DeepClone() }.ToJsonString();
		}

		static string file(string name)
		{
			string folder = Environment.GetEnvironmentVariable("STUB_SERVER_DATA");
			if (string.IsNullOrEmpty(folder)) { folder = Path.Combine(AppContext.BaseDirectory, "Server", "data"); }
			return Path.Combine(folder, name);
		}

		static string read(string name) => File.ReadAllText(file(name));

		static JsonNode load(string name) => JsonNode.Parse(read(name));

		static JsonArray accountList() => accounts ??= load("accounts.json").AsArray();

		static JsonObject account(string token) => string.IsNullOrEmpty(token) ? null : accountList().FirstOrDefault(a => (string)a["Token"] == token)?.AsObject();

		static List<JsonObject> claimsOf(string token)
		{
			if (!claims.ContainsKey(token)) { claims[token] = new List<JsonObject>(); }
			return claims[token];
		}

		static string today() => DateTime.UtcNow.ToString("yyyy-MM-dd");

		static int watchedToday(string token) => videos.TryGetValue(token, out var watched) && watched.day == today() ? watched.count : 0;

		static int number(JsonNode node) => node == null ? 0 : node.GetValue<int>();

		static void add(JsonObject node, string key, int amount) => node[key] = number(node[key]) + amount;

		static string error(string msg) => new JsonObject { ["error"] = true, ["msg"] = msg }.ToJsonString();
	}
}
