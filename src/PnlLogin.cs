using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UniRx;
using Facebook;

/// <summary>
/// Sign-in panel: by e-mail and password, or by Facebook. A successful sign-in stores the portal
/// token and hands over to the host through OnLoginFunc.
/// </summary>
public class PnlLogin : MonoBehaviour {

	public Text txtError;
	public Text txtPlaceholderEmail;
	public InputField inputEmail;
	public Text txtPlaceholderPassword;
	public InputField inputPassword;
	public InputField inputPasswordConfirm;
	public Text txtBtnLogin;
	public Button btnFacebook;
	public Text txtBtnFacebook;

	/// <summary>
	/// Only signing in is offered here, so the confirm field of the registration form stays hidden.
	/// </summary>
	public void Init() {
		inputPasswordConfirm.gameObject.SetActive(false);
	}

	public void DisplayLogin() {
		txtError.text = string.Empty;
		gameObject.SetActive(true);
	}

	public void Login() {
		string email = inputEmail.text.Trim();
		string password = inputPassword.text;
		if (email == string.Empty || password == string.Empty) {
			txtError.text = GnLanguage.Get("PLEASE_FILL_IN_ALL_FIELDS");
			return;
		}
		txtError.text = string.Empty;

		Calbevia.Instance.pnlLoading.ShowPanel(true);

		WWWForm form = new WWWForm();
		form.AddField( "email", email );
		form.AddField( "password", password );

		Calbevia.Instance.CreatePost ("login", form, null, true).Subscribe(
			x => loginRes(x),
			ex => Calbevia.Instance.ErrorResponse(ex, "Error Login", true));
	}

	/// <summary>
	/// The button stays disabled while the Facebook sign-in runs; it is enabled again when that
	/// fails, when the server answers or when the portal closes.
	/// </summary>
	public void LoginFacebook() {
		btnFacebook.interactable = false;
		txtError.text = string.Empty;
		FB.Login("email", facebookLoginCB);
	}

	private void facebookLoginCB(FBResult result) {
		if (result.Error != null || !FB.IsLoggedIn) {
			btnFacebook.interactable = true;
			txtError.text = result.Error ?? string.Empty;
			return;
		}
		Calbevia.Instance.facebookToken = FB.AccessToken;

		Calbevia.Instance.pnlLoading.ShowPanel(true);

		WWWForm form = new WWWForm();
		form.AddField( "facebook_token", Calbevia.Instance.facebookToken );

		Calbevia.Instance.CreatePost ("login/facebook", form, null, true).Subscribe(
			x => {
				btnFacebook.interactable = true;
				if (loginRes(x) && Calbevia.Instance.OnCalbeviaFBLoginFunc != null) {
					Calbevia.Instance.OnCalbeviaFBLoginFunc();
				}
			},
			ex => Calbevia.Instance.ErrorResponse(ex, "Error Facebook Login", true));
	}

	/// <summary>
	/// The server's error text is shown as received. On success the answer's token is kept; the
	/// host then loads the portal data, and opening it hides this panel.
	/// </summary>
	private bool loginRes(string res) {
		Calbevia.Instance.pnlLoading.ShowPanel(false);

		string errMsg = Calbevia.Instance.HasError(res);
		if (errMsg != null) {
			txtError.text = errMsg;
			return false;
		}

		Calbevia.Instance.token = JSON.Parse(res)["Token"];
		if (Calbevia.Instance.OnLoginFunc != null) {
			Calbevia.Instance.OnLoginFunc();
		}
		return true;
	}

	public void UpdateLocale() {
		txtPlaceholderEmail.text = GnLanguage.Get("EMAIL");
		txtPlaceholderPassword.text = GnLanguage.Get("PASSWORD");
		txtBtnLogin.text = GnLanguage.Get("LOGIN");
		txtBtnFacebook.text = GnLanguage.Get("LOGIN_WITH_FACEBOOK");
	}
}
