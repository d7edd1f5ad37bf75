/*
 * Shows the announcements held in GameState one page at a time, loading each page's image from its
 * attachment URL and opening its link when the image is clicked. showMenu marks announcements as
 * shown and opens the first page; with none loaded, it disables paging and picks a message from
 * the retrieval state. The previous and next buttons step the shared index through
 * onShowAnnouncement, which ignores out-of-range indices.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementMenu : Menu {

	public RawImage announcementTexture;
	public Button nextButton, prevButton;
	public Text titleText, pageLabel, messageText;
	public Text prevButtonText, nextButtonText;

	int currentAnnouncementIndex = 0;

	public override void showMenu(){
		base.showMenu ();

		GameState.instance.isShownAnnouncement = true;
		// -1 means no page is shown, so OnAnnouncementClick does nothing until a page opens.
		currentAnnouncementIndex = -1;
		if (GameState.instance.announcementConfigs.Count > 0) {
			onShowAnnouncement(0);
		} else {
			pageLabel.text = string.Empty;
			prevButton.interactable = false;
			nextButton.interactable = false;

			// Retrieved with an empty list means there are no announcements, None is shown as a
			// connection timeout, and any other state shows no message.
			switch(GameState.instance.retrieveAnnouncementEnum){
			case GameState.RetrieveAnnouncementEnum.Retrieved:
				messageText.text = Language.Get ("NO_ANNOUNCEMENT");
				break;
			case GameState.RetrieveAnnouncementEnum.None:
				messageText.text = Language.Get ("CONNECTION_TIMEOUT_MSG");
				break;
			default:
				messageText.text = string.Empty;
				break;
			}
		}
	}

	void onShowAnnouncement(int index){
		// An out-of-range request, such as next from the last page, leaves the current page and
		// the buttons as they are.
		if (index >= 0 && index < GameState.instance.announcementConfigs.Count) {
			currentAnnouncementIndex = index;

			GameState.instance.getTexture (announcementTexture, GameState.instance.announcementConfigs [currentAnnouncementIndex].attachmentUrl, false);
			messageText.text = Language.Get ("LOADING") + "...";
			// Shows a one-based page number, e.g. index 2 of 5 announcements gives 3/5.
			pageLabel.text = (currentAnnouncementIndex + 1) + "/" + GameState.instance.announcementConfigs.Count;

			if (currentAnnouncementIndex == 0) {
				prevButton.interactable = false;	
			} else {
				prevButton.interactable = true;
			}

			if (currentAnnouncementIndex == GameState.instance.announcementConfigs.Count - 1) {
				nextButton.interactable = false;
			} else {
				nextButton.interactable = true;
			}

			messageText.gameObject.SetActive (false);
		}
	}

	public void backCloseMenu(){
		onCloseButtonClick();
	}

	public override void closeMenu(string animationName){
		base.closeMenu (animationName);
	}

	public override void init(){
		base.init ();
	}

	public void onCloseButtonClick(){
		closeMenu ("MenuHideAnimation");
	}

	public void OnPrevButtonClick(){
		onShowAnnouncement (currentAnnouncementIndex - 1);
	}

	public void OnNextButtonClick(){
		onShowAnnouncement (currentAnnouncementIndex + 1);
	}

	public void OnAnnouncementClick(){
		if (currentAnnouncementIndex < 0 || currentAnnouncementIndex >= GameState.instance.announcementConfigs.Count) {
			Debug.Log ("no link");
			return;
		}
		if (GameState.instance.announcementConfigs [currentAnnouncementIndex].link != null) {
			Debug.Log (GameState.instance.announcementConfigs[currentAnnouncementIndex].link);
			Application.OpenURL (GameState.instance.announcementConfigs[currentAnnouncementIndex].link);
		} else {
			Debug.Log ("no link");
		}
	}

	public override void updateLocale(){
		titleText.text = Language.Get ("ANNOUNCEMENTS");
		prevButtonText.text = Language.Get ("PREVIOUS_PAGE");
		nextButtonText.text = Language.Get ("NEXT_PAGE");
	}
}
