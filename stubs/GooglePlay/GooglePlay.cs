// Stand-in for the Android Native plug-in's Google Play services (GooglePlayConnection, GooglePlayManager and their result
// types), written for this project from their callers in src/: connecting succeeds, and unlocking an achievement reports
// STATUS_OK through the registered event, on the frame loop.
using System;
using UnityEngine;

/// The connection state by name. src/ declares the GPConnectionState enum itself, so a state compares equal to the member of
/// that (or any) enum with the same name.
public class GooglePlayConnectionState
{
	string name;
	public GooglePlayConnectionState(string name) { this.name = name; }
	public static bool operator ==(GooglePlayConnectionState state, Enum value) { return state.name == value.ToString(); }
	public static bool operator !=(GooglePlayConnectionState state, Enum value) { return !(state == value); }
	public override bool Equals(object other) { return other is Enum && this == (Enum)other; }
	public override int GetHashCode() { return name.GetHashCode(); }
}

public class GooglePlayConnectionResult
{
	public bool IsSuccess { get; private set; }
	public GooglePlayConnectionResult(bool isSuccess) { IsSuccess = isSuccess; }
}

public class GP_AchievementResult
{
	/// The status name, such as "STATUS_OK" (src/ declares the status enum GP_AppStateStatusCodes itself).
	public string response { get; private set; }
	public string achievementId { get; private set; }
	public GP_AchievementResult(string response, string achievementId) { this.response = response; this.achievementId = achievementId; }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	GooglePlayConnectionState connectionState = new GooglePlayConnectionState("STATE_DISCONNECTED");
	Action<GooglePlayConnectionResult> connectionResultReceived;

	public static GooglePlayConnectionState state { get { return instance.connectionState; } }

	/// Kept by this game's connection object, so handlers of an earlier game are not called.
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived
	{
		add { instance.connectionResultReceived += value; }
		remove { instance.connectionResultReceived -= value; }
	}

	public void connect()
	{
		Console.WriteLine("Google Play: connect");
		connectionState = new GooglePlayConnectionState("STATE_CONNECTED");
		StubEngine.Post(() => { if (connectionResultReceived != null) connectionResultReceived(new GooglePlayConnectionResult(true)); });
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	Action<GP_AchievementResult> achievementUpdated;

	public static event Action<GP_AchievementResult> ActionAchievementUpdated
	{
		add { instance.achievementUpdated += value; }
		remove { instance.achievementUpdated -= value; }
	}

	public void UnlockAchievementById(string achievementId)
	{
		Console.WriteLine("Google Play: unlock achievement " + achievementId);
		StubEngine.Post(() => { if (achievementUpdated != null) achievementUpdated(new GP_AchievementResult("STATUS_OK", achievementId)); });
	}

	public void ShowAchievementsUI() { Console.WriteLine("Google Play: achievements shown"); }
}
