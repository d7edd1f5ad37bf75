using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : Menu {
	public Text titleText;
	public Text resumeButtonText;
	public Text leaveButtonText;

	private float timeScaleBeforePause;

	/// <summary>
	/// The round stands still while the menu is open (time and the board); resuming gives back the
	/// time scale it had, so a round still behind its start splash stays stopped.
	/// </summary>
	public override void showMenu() {
		timeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0;
		JSFUtils.gm.isPauseGame = true;
		base.showMenu();
	}

	public void onResumeButtonClick() {
		Time.timeScale = timeScaleBeforePause;
		JSFUtils.gm.isPauseGame = false;
		closeMenu("MenuHideAnimation");
	}

	/// <summary>
	/// The round is given up: nothing is counted and the main scene opens.
	/// </summary>
	public void onLeaveButtonClick() {
		Time.timeScale = 1;
		JSFUtils.gm.isPauseGame = false;
		closeMenu("MenuHideAnimation");
		GameState.instance.gameScene.gamePlaySceneManager.leaveGameScene();
	}

	public void backCloseMenu() {
		onResumeButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("PAUSED");
		resumeButtonText.text = Language.Get("CONTINUE");
		leaveButtonText.text = Language.Get("QUIT_GAME");
	}
}
