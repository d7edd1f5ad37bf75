using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene's ranking: the rival shops, the player and the Facebook friends by score, the
/// Facebook connect button, and the count of unlocked customers.
/// </summary>
public class RankingMenu : Menu {
	public Text titleText;
	public Text rankingText;
	public Text uniqueCustsText;
	public GameObject connectButton;
	public Text connectButtonText;

	/// <summary>
	/// Refreshes the list; the ranking stays shown in the main scene.
	/// </summary>
	public override void init() {
		isInit = true;
		connectButton.SetActive(GameState.instance.fbState != FacebookState.LoadedFbData);
		updateLocale();
	}

	/// <summary>
	/// The connect button: signs in to Facebook, then (called again on success) reads the friends'
	/// scores.
	/// </summary>
	public void doConnectClick() {
		MenuManager.instance.blockerHideAll(true, true);
		if (GameState.instance.fbState == FacebookState.LoadedFbData) {
			RankingManager.instance.initRanking(GameState.instance.installedFriends, onInitRanking);
		} else {
			GameState.instance.loginToFacebook(doConnectClick);
		}
	}

	void onInitRanking() {
		MenuManager.instance.blockerHideAll(false, true);
	}

	public void refreshUniqueCustsDetails() {
		uniqueCustsText.text = Language.Get("CUSTOMERS") + " " + GameState.instance.me.getGachaUnlockedCount() + "/" + GachaCollection.gachaConfigs.Count;
	}

	public override void updateLocale() {
		titleText.text = Language.Get("RANKING");
		connectButtonText.text = Language.Get("LOGIN_WITH_FACEBOOK");
		refreshUniqueCustsDetails();

		PlayerData me = GameState.instance.me;
		me.sortRanking();
		List<RankingData> rankingDatas = me.sortedRankingDatas;
		string rankingList = string.Empty;
		for (int i = 0; i < rankingDatas.Count; i++) {
			string name = rankingDatas[i].name;
			if (rankingDatas[i].id == me.rankingPortalId) {
				name = Language.Get("YOU");
			}
			rankingList += (i + 1) + ". " + name + " " + GameUtil.formatInteger(rankingDatas[i].score) + "\n";
		}
		rankingText.text = rankingList;
	}
}
