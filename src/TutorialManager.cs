using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Runs the tutorial pages in the order of tutorialPages for a player who has not finished the
/// tutorial. Closing the last page ends the tutorial for good.
/// </summary>
public class TutorialManager : MonoBehaviour {
	private static TutorialManager _instance;

	public List<TutorialPage> tutorialPages;
	public JSFHorizontalPiece horizontalPiece;
	public JSFVerticalPiece verticalPiece;

	public bool tutorialActive = false;
	public int currentPageIndex = -1;

	// The board's swipe minimum and the pieces' chain minimums before the pages change them.
	public int oChainMin;
	public int oHorMin;
	public int oVerMin;

	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public static TutorialManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<TutorialManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// The component stays enabled only while the tutorial runs (GameState checks isActiveAndEnabled).
	/// </summary>
	public void init() {
		tutorialActive = new SaveManager().getTutorialVal(GameState.instance.localSaveId) == 0;
		enabled = tutorialActive;
		currentPageIndex = -1;

		oChainMin = JSFUtils.gm.minSwipeMatch;
		oHorMin = horizontalPiece.minChainAppear;
		oVerMin = verticalPiece.minChainAppear;

		foreach (TutorialPage page in tutorialPages) {
			page.onShowPageFunc = onShowPage;
			page.onHidePageFunc = onHidePage;
			page.gameObject.SetActive(false);
		}
	}

	void onShowPage(TutorialPage page) {
		page.updateLocale();
	}

	void onHidePage(TutorialPage page) {
		if (tutorialActive && page == tutorialPages[tutorialPages.Count - 1]) {
			disableTutorial();
		}
	}

	public void openNextTutorialPage() {
		currentPageIndex++;
		if (currentPageIndex < tutorialPages.Count) {
			tutorialPages[currentPageIndex].showPage();
		}
	}

	public void closePrevTutorialPage() {
		if (currentPageIndex >= 0 && currentPageIndex < tutorialPages.Count) {
			tutorialPages[currentPageIndex].closePage();
		}
	}

	public void closePrevOpenNextTutorialPage() {
		closePrevTutorialPage();
		openNextTutorialPage();
	}

	public void closePrevOpenNextTutorialPageWithDelay(float seconds) {
		closePrevTutorialPage();
		Invoke("openNextTutorialPage", seconds);
	}

	/// <summary>
	/// Closes the current page and opens the one after the next n pages.
	/// </summary>
	public void skipByPages(int n) {
		closePrevTutorialPage();
		currentPageIndex += n;
		openNextTutorialPage();
	}

	public void disableTutorial() {
		tutorialActive = false;
		enabled = false;
		closePrevTutorialPage();
		new SaveManager().setTutorialVal(GameState.instance.localSaveId, 1);
		ObscuredPrefs.Save();
	}

	public void updateLocale() {
		foreach (TutorialPage page in tutorialPages) {
			page.updateLocale();
		}
	}
}
