/// <summary>
/// The power-up choice before a round; its Play button starts the round (MainScene.onPlayButtonClick).
/// </summary>
public class PlayMenu : Menu {
	public void backCloseMenu() {
		closeMenu("MenuHideAnimation");
	}
}
