/*
 * Support form. Display pre-fills the email from the user and clears the message. SendHelp checks
 * both fields, shows the loading panel and posts them with the token, device model, game id and
 * version to me/support. sendHelpRes hides the loading panel and shows either the server's error
 * or a sent notice.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PnlMainHelp : MonoBehaviour {
	public GameObject panel;
	public Text txtHelp;
	public Text txtPlaceholderEmail;
	public InputField inputEmail;
	public Text txtPlaceholderMessage;
	public InputField inputMessage;
	public Text txtButtonSend;
	public Button btnSend;

	public void Display() {
		inputEmail.text = Calbevia.Instance.user.email;
		inputMessage.text = string.Empty;
		panel.SetActive(true);
	}

	public void Hide() {
		panel.SetActive(false);
	}

	public void SendHelp() {
		string email = inputEmail.text.Trim();
		string message = inputMessage.text.Trim();
		// Both fields are trimmed first, so whitespace-only input counts as empty and no request
		// is made.
		if (email == string.Empty || message == string.Empty) {
			Calbevia.Instance.pnlMessage.DisplayErrorMessage(GnLanguage.Get("PLEASE_FILL_IN_ALL_FIELDS"));
			return;
		}

		Calbevia.Instance.pnlLoading.ShowPanel(true);

		WWWForm form = new WWWForm(); 
		form.AddField( "token", Calbevia.Instance.token );
		form.AddField( "email", email );
		form.AddField( "message", message );
		form.AddField( "device", SystemInfo.deviceModel );
		form.AddField( "client_id", Calbevia.Instance.gameId );
		form.AddField( "version", Calbevia.Instance.gameVersion);

		Calbevia.Instance.CreatePost ("me/support", form).Subscribe(
			x => sendHelpRes(x),
			ex => Calbevia.Instance.ErrorResponse(ex, "Error Send Support"));
	}

	private void sendHelpRes(string res) {
		Calbevia.Instance.pnlLoading.ShowPanel(false);

		// HasError returns null for a successful response.
		string errMsg = Calbevia.Instance.HasError(res);
		if (errMsg != null) {
			Calbevia.Instance.pnlMessage.DisplayErrorMessage(errMsg);
			return;
		}

		Calbevia.Instance.pnlMessage.DisplaySentHelp();
		// Display resets the form, so the email field goes back to the user's stored address.
		Display();

	}

	public void UpdateLocale() {
		txtHelp.text = GnLanguage.Get("HELP_DESC");
		txtPlaceholderEmail.text = GnLanguage.Get("EMAIL");
		txtPlaceholderMessage.text = GnLanguage.Get("HELP_INPUT_PLACEHOLDER");
		txtButtonSend.text = GnLanguage.Get("SEND");
	}
}
