/*
 * Redeems promo codes. ClaimPromoCode sends the trimmed code with the token, platform and game id
 * to me/promo_code/claim, and claimPromoCodeRes shows the result. On success it reads ReceiveAmt,
 * ReceiveUnit and Icon from the JSON reply, shows the redeem message, passes the amount and unit
 * to OnClaimPromoCodeFunc when that is set, and clears the field by calling Display.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UniRx;

public class PnlMainPromoCode : MonoBehaviour {

	public GameObject panel;
	public Text txtPromoCode;
	public Text txtPlaceholderPromoCode;
	public Text txtButtonRedeem;

	public InputField inputPromoCode;
	public Button btnRedeem;

	public void Display() {
		inputPromoCode.text = string.Empty;
		panel.SetActive(true);
	}

	public void Hide() {
		panel.SetActive(false);
	}

	public void ClaimPromoCode() {
		string code = inputPromoCode.text.Trim();
		// An empty or whitespace code gets the same message as the server's Invalid Promo Code
		// reply, without any request being made.
		if (code == string.Empty) {
			Calbevia.Instance.pnlMessage.DisplayErrorMessage(GnLanguage.Get("INVALID_PROMO_CODE"));
			return;
		}

		Calbevia.Instance.pnlLoading.ShowPanel(true);

		WWWForm form = new WWWForm(); 
		form.AddField( "token", Calbevia.Instance.token );
		form.AddField( "code", code );
		form.AddField( "platform", Calbevia.Instance.platform );
		form.AddField( "client_id", Calbevia.Instance.gameId );

		Calbevia.Instance.CreatePost ("me/promo_code/claim", form).Subscribe(
			x => claimPromoCodeRes(x),
			ex => Calbevia.Instance.ErrorResponse(ex, "Error Claim Promo Code"));
	}

	private void claimPromoCodeRes(string res) {
		Calbevia.Instance.pnlLoading.ShowPanel(false);
		JSONNode data = JSONNode.Parse(res);

		string errMsg = Calbevia.Instance.HasError(res);
		if (errMsg != null) {
			// Only these two exact server strings are mapped to localized messages; any other
			// error text is shown as sent.
			if (errMsg == "Cannot Redeem Twice") {
				Calbevia.Instance.pnlMessage.DisplayErrorMessage(GnLanguage.Get("PROMO_CODE_CLAIMED_PREVIOUSLY"));
			}
			else if (errMsg == "Invalid Promo Code") {
				Calbevia.Instance.pnlMessage.DisplayErrorMessage(GnLanguage.Get("INVALID_PROMO_CODE"));
			}
			else {
				Calbevia.Instance.pnlMessage.DisplayErrorMessage(errMsg);
			}
			return;

		}

		int receiveAmt = data["ReceiveAmt"].AsInt;
		string receiveUnit = data["ReceiveUnit"];
		string icon = data["Icon"];

		Calbevia.Instance.pnlMessage.DisplayRedeemItemMessage(receiveAmt, icon);

		// The callback is optional, and this method does not change the cached user balances
		// itself.
		if (Calbevia.Instance.OnClaimPromoCodeFunc != null) {
			Calbevia.Instance.OnClaimPromoCodeFunc(receiveAmt, receiveUnit);
		}
		Display();

	}

	public void UpdateLocale() {
		txtPromoCode.text = GnLanguage.Get("PROMO_CODE_DESC");
		txtPlaceholderPromoCode.text = GnLanguage.Get("PROMO_CODE");
		txtButtonRedeem.text = GnLanguage.Get("USE_PROMO_CODE");
	}
}
