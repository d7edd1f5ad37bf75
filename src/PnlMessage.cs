using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The portal's one message box: errors, notices and rewards with an OK button, or a purchase
/// question with yes and no.
/// </summary>
public class PnlMessage : MonoBehaviour {

	public Text txtTitle;
	public Text txtMessage;
	public RawImage icon;
	public Button btnOk;
	public Text txtBtnOk;
	public Button btnYes;
	public Text txtBtnYes;
	public Button btnNo;
	public Text txtBtnNo;

	private GnPurchase purchase;

	public void DisplayErrorMessage(string message) {
		display(GnLanguage.Get("ERROR"), message, null, false);
	}

	public void DisplayConnectionTimeoutErrorMessage() {
		display(GnLanguage.Get("ERROR"), GnLanguage.Get("CONNECTION_TIMEOUT"), null, false);
	}

	public void DisplaySentHelp() {
		display(GnLanguage.Get("HELP"), GnLanguage.Get("HELP_SENT"), null, false);
	}

	/// <summary>
	/// The icon is a file name on the redeem asset host.
	/// </summary>
	public void DisplayRedeemItemMessage(int amount, string iconName) {
		display(GnLanguage.Get("CONGRATULATIONS"), string.Format(GnLanguage.Get("RECEIVED_ITEM"), "x" + amount.ToString("N0")), Calbevia.Instance.blankTexture, false);
		Calbevia.Instance.GetTexture(icon, Calbevia.RedeemAssetUrl + iconName);
	}

	/// <summary>
	/// The coin cost is asked when it is nonzero, otherwise the cash cost, as the shop checks them.
	/// Yes buys the item through the shop tab.
	/// </summary>
	public void DisplayConfirmPurchaseItem(GnPurchase purchase) {
		this.purchase = purchase;
		string cost;
		if (purchase.costGcoin != 0) {
			cost = purchase.costGcoin.ToString("N0") + " " + GnLanguage.Get("GCOINS");
		}
		else {
			cost = purchase.costGcash.ToString("N0") + " " + GnLanguage.Get("GCASH");
		}
		display(GnLanguage.Get("CONFIRM"), string.Format(GnLanguage.Get("CONFIRM_PURCHASE"), GnLanguage.Get(purchase.nameLocaleKey), cost), Calbevia.Instance.blankTexture, true);
		Calbevia.Instance.GetTexture(icon, purchase.iconUrl);
	}

	public void DisplayReceiveItemMessage(GnPurchase purchase) {
		display(GnLanguage.Get("CONGRATULATIONS"), string.Format(GnLanguage.Get("RECEIVED_ITEM"), GnLanguage.Get(purchase.nameLocaleKey)), Calbevia.Instance.blankTexture, false);
		Calbevia.Instance.GetTexture(icon, purchase.iconUrl);
	}

	public void DisplayReceiveGcoinMessage(int amount) {
		display(GnLanguage.Get("CONGRATULATIONS"), string.Format(GnLanguage.Get("RECEIVED_GCOINS"), amount.ToString("N0")), Calbevia.Instance.textureGcoin, false);
	}

	/// <summary>
	/// xp is the daily XP merged into this reward, already formatted, or null when none came.
	/// </summary>
	public void DisplayLoginReward(int amount, string xp) {
		string message = string.Format(GnLanguage.Get("LOGIN_REWARD"), amount.ToString("N0"));
		if (xp != null) {
			message += "\n" + string.Format(GnLanguage.Get("LOGIN_REWARD_XP"), xp);
		}
		display(GnLanguage.Get("CONGRATULATIONS"), message, Calbevia.Instance.textureGcoin, false);
	}

	public void DisplayLevelUpReward(int level) {
		display(GnLanguage.Get("CONGRATULATIONS"), string.Format(GnLanguage.Get("LEVEL_UP"), level.ToString()), null, false);
	}

	public void DisplayCumulativeLoginGcoinReward(int amount, int days) {
		display(GnLanguage.Get("CONGRATULATIONS"), string.Format(GnLanguage.Get("CUMULATIVE_LOGIN_REWARD"), amount.ToString("N0"), days.ToString()), Calbevia.Instance.textureGcoin, false);
	}

	public void DisplayCreditItemReward(int amount, string info) {
		display(GnLanguage.Get("CONGRATULATIONS"), string.Format(GnLanguage.Get("CREDIT_ITEM_REWARD"), amount.ToString("N0"), info), Calbevia.Instance.textureGcoin, false);
	}

	/// <summary>
	/// OK and no. Closing goes through Calbevia, which shows the next queued reward.
	/// </summary>
	public void Close() {
		Calbevia.Instance.CloseMessagePanel();
	}

	/// <summary>
	/// The question is hidden without Calbevia's close, so no queued reward or daily claim starts
	/// beside the purchase.
	/// </summary>
	public void ConfirmPurchase() {
		gameObject.SetActive(false);
		Calbevia.Instance.pnlMain.pnlMainShop.PurchaseItem(purchase);
	}

	public void UpdateLocale() {
		txtBtnOk.text = GnLanguage.Get("OK");
		txtBtnYes.text = GnLanguage.Get("YES");
		txtBtnNo.text = GnLanguage.Get("NO");
	}

	/// <summary>
	/// A message shown while another is open replaces it. A null texture hides the icon.
	/// </summary>
	private void display(string title, string message, Texture texture, bool isQuestion) {
		txtTitle.text = title;
		txtMessage.text = message;
		icon.texture = texture;
		icon.gameObject.SetActive(texture != null);
		btnOk.gameObject.SetActive(!isQuestion);
		btnYes.gameObject.SetActive(isQuestion);
		btnNo.gameObject.SetActive(isQuestion);
		gameObject.SetActive(true);
	}
}
