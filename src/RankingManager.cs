using System.Collections.Generic;
using Facebook;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Keeps the player's ranking score. The scores of the player and the Facebook friends go through
/// Facebook's scores API; until the player has a Facebook id the entry stands under
/// GameState.TEMP_RANKING_PORTAL_ID and the score stays unsaved.
/// </summary>
public class RankingManager : MonoBehaviour {
	public delegate void OnInitRanking();

	private static RankingManager _instance;

	private Dictionary<string, FBFriend> friends;
	private OnInitRanking onInitRankingFunc;

	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public static RankingManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<RankingManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	public void init() {
		PlayerData me = GameState.instance.me;
		me.updateRankingData(me.rankingPortalId, me.rankingScore);
	}

	/// <summary>
	/// Reads the scores of the player's friends who play; onInitRankingFunc (may be null) runs
	/// when they are in.
	/// </summary>
	public void initRanking(Dictionary<string, FBFriend> friends, OnInitRanking onInitRankingFunc) {
		this.friends = friends;
		this.onInitRankingFunc = onInitRankingFunc;
		FB.API("/app/scores", HttpMethod.GET, initRankingCB, null);
	}

	void initRankingCB(FBResult result) {
		if (result.Error == null) {
			PlayerData me = GameState.instance.me;
			JSONArray scoresData = JSON.Parse(result.Text)["data"].AsArray;
			foreach (JSONNode scoreData in scoresData) {
				PlayerScoreData playerScoreData = new PlayerScoreData((string)scoreData["user"]["id"], scoreData["score"].AsInt);
				if (friends.ContainsKey(playerScoreData.fbid)) {
					FBFriend friend = friends[playerScoreData.fbid];
					me.updateRankingData(friend.id, playerScoreData.score, friend.name, friend.pictureURL);
				}
			}
			GameState.instance.mainScene.rankingMenu.init();
		}
		if (onInitRankingFunc != null) {
			onInitRankingFunc();
		}
	}

	/// <summary>
	/// A round's coins raise the player's score. It is saved when a menu next opens outside the game
	/// scene (MenuManager).
	/// </summary>
	public void updateRankingScore(int coinsGained) {
		PlayerData me = GameState.instance.me;
		me.setRankingScore(me.rankingScore + coinsGained);
		me.updateRankingData(me.rankingPortalId, me.rankingScore);
		me.setHasUnsavedRankingScore(true);
		GameState.instance.mainScene.rankingMenu.init();
	}

	public void saveRankingScore(int score) {
		if (FB.IsLoggedIn) {
			Dictionary<string, string> scoreData = new Dictionary<string, string>();
			scoreData["score"] = score.ToString();
			FB.API("/me/scores", HttpMethod.POST, saveRankingScoreCB, scoreData);
		}
	}

	void saveRankingScoreCB(FBResult result) {
		if (result.Error == null) {
			GameState.instance.me.setHasUnsavedRankingScore(false);
		}
	}
}
