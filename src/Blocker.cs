using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shade that sits just under the topmost menu, or over everything (with a loading text when
/// asked) while the game waits.
/// </summary>
public class Blocker : MonoBehaviour {
	public Text loadingText;

	public void init() {
		gameObject.SetActive(false);
	}

	public void showMenu(GameObject menu) {
		loadingText.gameObject.SetActive(false);
		gameObject.SetActive(true);
		// Moving the blocker out from below the menu shifts the menu down one place first.
		int index = menu.transform.GetSiblingIndex();
		if (transform.GetSiblingIndex() < index) {
			index--;
		}
		transform.SetSiblingIndex(index);
	}

	public void hideMenu() {
		gameObject.SetActive(false);
	}

	public void hideAll(bool showLoadingText) {
		loadingText.gameObject.SetActive(showLoadingText);
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
	}

	public void updateLocale() {
		loadingText.text = Language.Get("LOADING") + "...";
	}
}
