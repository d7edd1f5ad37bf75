/*
 * An alert menu whose message is set on each call before it opens; the title and close label come
 * from the locale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorMenu : Menu {
	public Text titleText;
	public Text messageText;
	public Text closeButtonText;

	/// <summary>
	/// A given message is shown as it is; without one the error type's own text is shown.
	/// </summary>
	public void showMenu(ErrorMsgType errorMsgType, string message = null) {
		// An empty string counts as no message, so it also falls back to the error type's text.
		if (!string.IsNullOrEmpty(message)) {
			messageText.text = message;
		} else {
			// Only connection timeouts, Facebook errors and unknown portal users get their own
			// text; any other error type falls back to the generic server error message.
			switch (errorMsgType) {
			case ErrorMsgType.ConnectionTimeout:
				messageText.text = Language.Get("CONNECTION_TIMEOUT_MSG");
				break;
			case ErrorMsgType.FacebookError:
				messageText.text = Language.Get("FACEBOOK_ERROR_MSG");
				break;
			case ErrorMsgType.CalbeviaUserNotFound:
				messageText.text = Language.Get("CALBEVIA_USER_NOT_FOUND_MSG");
				break;
			default:
				messageText.text = Language.Get("SERVER_ERROR_MSG");
				break;
			}
		}
		base.showMenu();
	}

	public void onCloseButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onCloseButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("ALERT_TITLE");
		closeButtonText.text = Language.Get("CLOSE");
	}
}
