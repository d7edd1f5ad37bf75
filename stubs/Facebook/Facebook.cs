// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod), written for this project from its callers in src/: init and
// login succeed, and FB.API answers the profile, friends and invitable friends from Facebook/profile.json beside the program.
// Scores posted through FB.API are kept in memory and answered back.
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	static JSONNode profile;
	static Dictionary<string, int> postedScores = new Dictionary<string, int>();
	static int requestCount;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string AccessToken { get { return IsLoggedIn ? "stand-in-facebook-token" : ""; } }
	public static string UserId { get { return IsLoggedIn ? (string)Profile["id"] : ""; } }

	static JSONNode Profile
	{
		get { return profile ?? (profile = JSON.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Facebook", "profile.json")))); }
	}

	/// Starts a fresh session (logged out) and reports it initialised on the next frame.
	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		IsInitialized = true;
		IsLoggedIn = false;
		StubEngine.Post(() => onInitComplete());
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		IsLoggedIn = true;
		Answer(callback, "{\"access_token\":\"" + AccessToken + "\",\"user_id\":\"" + UserId + "\"}", null);
	}

	/// Answers "/me" (the profile with its friends and invitable friends), "/me/friends", "/me/invitable_friends", and
	/// "/.../scores" (POST keeps formData["score"] for the player; GET lists the player's and the friends' scores).
	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
	{
		string path = query.Split('?')[0].TrimEnd('/');
		if (path.EndsWith("/scores") && method == Facebook.HttpMethod.POST)
		{
			postedScores[UserId] = int.Parse(formData["score"]);
			Answer(callback, "{\"success\":true}", null);
		}
		else if (path.EndsWith("/scores"))
		{
			JSONArray scores = new JSONArray();
			foreach (JSONNode friend in Profile["friends"]["data"]) scores.Add(Score((string)friend["id"], (string)friend["name"], friend["score"].AsInt));
			if (postedScores.ContainsKey(UserId)) scores.Add(Score(UserId, (string)Profile["name"], postedScores[UserId]));
			JSONClass answer = new JSONClass();
			answer["data"] = scores;
			Answer(callback, answer.ToString(), null);
		}
		else if (path == "/me") Answer(callback, Profile.ToString(), null);
		else if (path == "/me/friends" || path == "/me/invitable_friends") Answer(callback, Profile[path.Substring(4)].ToString(), null);
		else Answer(callback, null, "Unsupported query: " + query);
	}

	static JSONNode Score(string id, string name, int score)
	{
		JSONClass entry = new JSONClass();
		entry["user"]["id"] = id;
		entry["user"]["name"] = name;
		entry["score"].AsInt = score;
		return entry;
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback)
	{
		Console.WriteLine("Facebook app request: " + message + " to " + (to == null ? "(chosen by the player)" : string.Join(",", to)));
		JSONClass answer = new JSONClass();
		answer["request"] = "stand-in-request-" + ++requestCount;
		JSONArray recipients = new JSONArray();
		foreach (string id in to ?? new string[0]) recipients.Add(id);
		answer["to"] = recipients;
		Answer(callback, answer.ToString(), null);
	}

	static void Answer(Action<FBResult> callback, string text, string error)
	{
		if (callback != null) StubEngine.Post(() => callback(new FBResult(text, error)));
	}
}
