/*
 * Builds and refreshes the reward list of the free gcoins tab. On the first Display, the scene's
 * panelRewardItem itself becomes the first entry and videoRewardItem, with no achievement set.
 * Each achievement of Calbevia.Instance.thisGame then gets its own copy of that item. Later
 * Displays only refresh the stored items and re-enable the video redeem button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PnlMainFreeGcoins : MonoBehaviour {
	bool isInit = false;

	public GameObject scroll;
	public GameObject panel;
	public RawImage rewardImgBanner;
	public Text txtAchievement;
	public Text txtReward;

	public GameObject panelRewardItem;
	public GnRewardItem videoRewardItem;

	private List<GnRewardItem> rewardsItemList = new List<GnRewardItem>();

	public void Display() {
		scroll.SetActive(true);

		if (isInit) {
			for (int i = 0; i < rewardsItemList.Count; i++) {
				GnRewardItem rewardItem = rewardsItemList[i];
				rewardItem.RefreshUI();
			}
			if (videoRewardItem != null) {
				// Re-enabled on every reopen, so a redeem button left disabled becomes usable
				// again.
				videoRewardItem.btnRedeem.interactable = true;
			}

		} else {
			bool isFirstItem = false;
			GnRewardItem itemToUse = panelRewardItem.GetComponent<GnRewardItem>();
			rewardsItemList.Add(itemToUse);
			itemToUse.RefreshUI();
			isFirstItem = true;
			videoRewardItem = itemToUse;

			for (int i = 0; i < Calbevia.Instance.thisGame.achievements.Count; i++) {
				GnAchievement achievement = Calbevia.Instance.thisGame.achievements[i];

				if (!isFirstItem) { 
					itemToUse = panelRewardItem.GetComponent<GnRewardItem>();
					isFirstItem = true;
				}
				else {
					// Copies are parented under panel and have their local scale reset to 1, since
					// SetParent keeps world scale by default.
					GameObject newPnlItem = Instantiate(panelRewardItem);
					newPnlItem.transform.SetParent(panel.transform);
					newPnlItem.transform.localScale = new Vector3(1, 1, 1);
					itemToUse = newPnlItem.GetComponent<GnRewardItem>();
				}

				itemToUse.achievement = achievement;
				rewardsItemList.Add(itemToUse);
				itemToUse.RefreshUI();

			}

			isInit = true;
		}
	}

	public void Hide() {
		scroll.SetActive(false);

	}

	public void UpdateLocale() {
		txtAchievement.text = GnLanguage.Get("MENU_ITEM");
		txtReward.text = GnLanguage.Get("REWARD");

		foreach (GnRewardItem rewardItem in rewardsItemList) {
			rewardItem.RefreshUI();
		}
	}

}
