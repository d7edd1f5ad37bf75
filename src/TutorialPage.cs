using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the tutorial pages. TutorialManager shows and closes them in order; each page says
/// itself when the tutorial moves on.
/// </summary>
public class TutorialPage : MonoBehaviour {
	public delegate void OnShowPage(TutorialPage page);
	public delegate void OnHidePage(TutorialPage page);

	public OnShowPage onShowPageFunc;
	public OnHidePage onHidePageFunc;

	public Text speechText;

	protected bool canClose;

	protected JSFGameManager gm { get { return JSFUtils.gm; } }

	public virtual void showPage() {
		canClose = true;
		gameObject.SetActive(true);

		if (onShowPageFunc != null)
			onShowPageFunc(this);
	}

	public virtual void closePage() {
		if (canClose) {
			canClose = false;
			gameObject.SetActive(false);

			if (onHidePageFunc != null)
				onHidePageFunc(this);
		}
	}

	public virtual void updateLocale() {
	}
}
