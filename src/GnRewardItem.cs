/*
 * Drives one row of the rewards list. The row shows an achievement reward, or a watch-video reward
 * when no achievement is assigned. Assigning the achievement property marks the row as an
 * achievement item. That flag decides whether ClickRedeem claims the achievement or plays a video
 * ad through the shared Calbevia instance. RefreshUI reads the claimed and claimable maps on that
 * instance to choose between a claimed label and an enabled or disabled claim button.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class GnRewardItem : MonoBehaviour {

	public Text txtName;
	public Text txtDescription;
	public Text txtValue;
	public RawImage iconReward;
	public Button btnRedeem;
	public Text btnRedeemTxt;
	public Text txtClaimed;
	public bool isAchievementItem = false;

	private GnAchievement _achievement;

	public void ClickRedeem()
	{
		if(Calbevia.Instance != null)
		{
			if(isAchievementItem == true)
			{
				Calbevia.Instance.ClaimAchievementReward(achievement);
			}
			else
			{
				Calbevia.Instance.PlayVideoAd();
			}
		}
	}

	public GnAchievement achievement
	{ 
		get 
		{
			return _achievement;
		}
		set
		{
			_achievement = value;
			isAchievementItem = true;
		}
	}

	/// <summary>
	/// RefreshUI uses Calbevia.Instance without a null check, so the instance must exist when this
	/// runs.
	/// </summary>
	public void RefreshUI()
	{
		if(achievement != null)
		{
			txtName.text = GnLanguage.Get(achievement.nameLocaleKey);
			txtDescription.text = GnLanguage.Get(achievement.descriptionLocaleKey);
			txtValue.text = achievement.qty.ToString("N0");

			// GCOIN and GCASH icons are set only when the cached texture exists, and any type
			// other than these three leaves the current texture.
			if(achievement.type == "GCOIN")
			{
				if(Calbevia.Instance.textureGcoin != null)
				{
					iconReward.texture = Calbevia.Instance.textureGcoin;
				}
			}
			else if(achievement.type == "GCASH")
			{
				if(Calbevia.Instance.textureGcash != null)
				{
					iconReward.texture = Calbevia.Instance.textureGcash;
				}
			}
			else if(achievement.type == "DIAMOND")
			{
				iconReward.texture = Calbevia.Instance.blankTexture;
				Calbevia.Instance.GetTexture(iconReward, "https://assets.example/redeem/ico_diamond_35.png");
			}

			// Claimed beats claimable: an id found in userAchsMap shows the claimed label and
			// hides the button even if the id is also claimable.
			if(Calbevia.Instance.userAchsMap.ContainsKey(achievement.id))
			{
				txtClaimed.gameObject.SetActive(true);
				btnRedeem.gameObject.SetActive(false);
			}
			else
			{
				if(Calbevia.Instance.claimableUserAchs.ContainsKey(achievement.id))
				{
					txtClaimed.gameObject.SetActive(false);

					btnRedeem.gameObject.SetActive(true);
					btnRedeem.interactable = true;

					btnRedeemTxt.text = GnLanguage.Get("CLAIM");
				}
				else
				{
					txtClaimed.gameObject.SetActive(false);

					btnRedeem.gameObject.SetActive(true);
					btnRedeem.interactable = false;

					btnRedeemTxt.text = GnLanguage.Get("CLAIM");
				}
			}

			txtClaimed.text = GnLanguage.Get("CLAIMED");
		}
		else
		{
			txtName.text = GnLanguage.Get("VIDEO_REWARD");
			txtDescription.text = GnLanguage.Get("VIDEO_REWARD_DESC");
			txtValue.text = Calbevia.videoGcoinReward.ToString ("N0");
			iconReward.texture = Calbevia.Instance.textureGcoin;
			txtClaimed.gameObject.SetActive(false);

			btnRedeem.gameObject.SetActive(true);
			btnRedeem.interactable = true;

			btnRedeemTxt.text = GnLanguage.Get("WATCH");
		}
	}
}
