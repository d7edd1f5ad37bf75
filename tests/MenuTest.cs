using System;
using UnityEngine;
using Xunit;
using static Support;

// The menus through the start: blocker, back key, announcements, update and exit prompts, rating, inbox, errors (customer info: RoundTest).
public class MenuTest : IDisposable {
	static MenuManager manager { get { return MenuManager.instance; } }

	/// <summary>
	/// Uses activeSelf, so a menu counts as shown even if a parent is inactive.
	/// </summary>
	static bool shown(Component menu) {
		return menu.gameObject.activeSelf;
	}

	public void Dispose() {
		Environment.SetEnvironmentVariable("STUB_SERVER_DATA", null);
		Environment.SetEnvironmentVariable("STUB_OFFLINE", null);
	}

	[Fact]
	public void blockerCoversAllWhileWaitingThenSitsUnderTheTopMenu() {
		boot("");
		Transform blocker = manager.blocker.transform;
		// After boot, the blocker sits one sibling below the announcement menu, so it covers
		// everything but that menu.
		Assert.Equal(manager.announcementMenu.transform.GetSiblingIndex() - 1, blocker.GetSiblingIndex());
		// Escape closes the announcements; with no menu left open, the blocker is hidden.
		Play.key();
		Assert.False(blocker.gameObject.activeSelf);
		Play.tap("MainScene", "onMessageButtonClick");
		Play.tap(menus + "MessageMenu", "onRefreshButtonClick");
		// While the refresh waits, the blocker moves to the last sibling and covers every menu,
		// showing the loading text.
		Assert.Equal(blocker.parent.childCount - 1, blocker.GetSiblingIndex());
		Assert.Contains("loadingText: Loading...", Play.show(menus + "Blocker"));
		until(() => !manager.isHidingAll);
		// Once the wait ends, the blocker goes back just under the message menu. Its loading text
		// is inactive, so show prints nothing.
		Assert.Equal(manager.messageMenu.transform.GetSiblingIndex() - 1, blocker.GetSiblingIndex());
		Assert.Equal("", Play.show(menus + "Blocker"));
	}

	[Fact]
	public void backClosesThePortalElseTheTopMenuElseAsksToExit() {
		boot("");
		// The first Escape closes the announcements; the second, with nothing open, opens the exit
		// prompt.
		Play.key();
		Assert.False(shown(manager.announcementMenu));
		Play.key();
		Assert.True(shown(manager.promoConfirmExitMenu));
		Play.tap("MainScene", "onCalbeviaButtonClick");
		Assert.True(Calbevia.Instance.isOpen);
		// With the portal open, Escape closes the portal first and leaves the exit prompt as it
		// was.
		Play.key();
		Assert.False(Calbevia.Instance.isOpen);
		Assert.True(shown(manager.promoConfirmExitMenu));
	}

	[Fact]
	public void announcementsArePagedAndOpenTheirLinkOrSayWhyThereAreNone() {
		boot("");
		string menu = menus + "AnnouncementMenu";
		Assert.Contains("pageLabel: 1/3", Play.show(menu));
		// Prev on the first page stays on 1/3; it does not wrap.
		Play.tap(menu, "OnPrevButtonClick");
		Assert.Contains("pageLabel: 1/3", Play.show(menu));
		// The first announcement has no link, so the tap prints no OpenURL.
		Assert.DoesNotContain("OpenURL", printed(() => Play.tap(menu, "OnAnnouncementClick")));
		Play.tap(menu, "OnNextButtonClick");
		Assert.Contains("pageLabel: 2/3", Play.show(menu));
		Assert.Contains("OpenURL https://store.example/apps/lantern-puzzle", printed(() => Play.tap(menu, "OnAnnouncementClick")));
		// Two more Next taps from page 2 still end on 3/3, so Next stops at the last page.
		Play.tap(menu, "OnNextButtonClick");
		Play.tap(menu, "OnNextButtonClick");
		Assert.Contains("pageLabel: 3/3", Play.show(menu));

		// An empty list shows the no-announcements text.
		boot("", "announcements.json", "[]");
		Assert.Contains("messageText: No announcements right now.", Play.show(menu));

		// With announcements.json given no content, the boot opens no announcement menu. Opening
		// it by hand shows the timeout text.
		boot("", "announcements.json");
		Assert.False(shown(manager.announcementMenu));
		manager.announcementMenu.showMenu();
		Assert.Contains("messageText: Connection timed out. Please try again.", Play.show(menu));
	}

	[Fact]
	public void aRequiredUpdateCannotBeClosedAnOptionalOneCan() {
		boot("", "version.json", "{\"Required\": 143, \"Optional\": 143}");
		AskUpdateMenu menu = manager.askUpdateMenu;
		Assert.True(shown(menu));
		// With Required at 143, the close button is hidden and Escape leaves the menu open.
		Assert.False(menu.closeButton.activeSelf);
		Play.key();
		Assert.True(shown(menu));
		Assert.Contains("OpenURL market://details?id=com.calbevia.sushi", printed(() => Play.tap(menus + "AskUpdateMenu", "OnUpdateClick")));

		// With Required lowered to 100 and Optional still 143, the menu still opens but can be
		// closed, both by its button and by Escape.
		boot("", "version.json", "{\"Required\": 100, \"Optional\": 143}");
		Assert.True(shown(manager.askUpdateMenu));
		Assert.True(manager.askUpdateMenu.closeButton.activeSelf);
		Play.key();
		Assert.False(shown(manager.askUpdateMenu));
	}

	[Fact]
	public void exitPromptShowsTheBannerClosesOnNoAndBackAndQuitsOnYes() {
		boot("");
		// Two Escapes: one closes the announcements, the next opens the exit prompt.
		Play.key();
		Play.key();
		PromoConfirmExitMenu menu = manager.promoConfirmExitMenu;
		Assert.True(shown(menu));
		Assert.True(menu.texture.gameObject.activeSelf);
		// The banner shows the same texture object that GameState holds for the menu's attachment.
		Assert.Same(GameState.instance.textures[menu.gameExitBannerAttachment], menu.texture.texture);
		string path = menus + "PromoConfirmExitMenu";
		Assert.Contains("OpenURL https://store.example/apps/harbor-fishing", printed(() => Play.tap(path, "onBannerClick")));
		Play.tap(path, "onNoButtonClick");
		Assert.False(shown(menu));
		// The first Escape reopens the prompt and the second closes it again.
		Play.key();
		Play.key();
		Assert.False(shown(menu));
		Play.key();
		Play.tap(path, "onYesButtonClick");
		// Yes only sets the stub engine's quit flag; the test process goes on.
		Assert.True(StubEngine.quitRequested);
	}

	[Fact]
	public void ratingGivesTwoHundredDiamondsAndDecliningEndsTheAsking() {
		// Starts with askRating 0 and energy 1. Rating gives 200 diamonds, refills energy to
		// capacity and shows the thanks text.
		boot(",\"askRating\":0,\"energy\":1");
		Play.tap(menus + "AskEnjoyingMenu", "onYesButtonClick");
		Assert.True(shown(manager.askRatingMenu));
		Assert.Contains("OpenURL market://", printed(() => Play.tap(menus + "AskRatingMenu", "onRateButtonClick")));
		PlayerData me = GameState.instance.me;
		Assert.Equal(200, me.diamond);
		Assert.Equal(me.energyCapacity, me.energy);
		Assert.Contains("descriptionText: Thanks for rating us! Here are 200 diamonds.", Play.show(menus + "ThanksMenu"));

		// Saying No opens the feedback menu, and Escape closes it. The reboot on the same save
		// shows that declining was stored: isAskRating is 1 and the enjoying menu stays closed.
		boot(",\"askRating\":0");
		Play.tap(menus + "AskEnjoyingMenu", "onNoButtonClick");
		Assert.True(shown(manager.askFeedBackMenu));
		Play.key();
		Assert.False(shown(manager.askFeedBackMenu));
		Play.boot(false);
		Assert.Equal(1, GameState.instance.me.isAskRating);
		Assert.False(shown(manager.askEnjoyingMenu));
	}

	[Fact]
	public void anInboxMessageFromTheAdminIsGivenOnceAndErrorsShowTheirText() {
		// Three inbox messages: two from sender "1" and one from "999". The one from "999" never
		// shows, as the missing 70 proves.
		boot("", "inbox.json", "[{\"MessageId\": 1, \"SenderFbid\": \"1\", \"MessageType\": 3, \"Data\": 50},"
			+ "{\"MessageId\": 2, \"SenderFbid\": \"1\", \"MessageType\": 18, \"Data\": 4},"
			+ "{\"MessageId\": 3, \"SenderFbid\": \"999\", \"MessageType\": 3, \"Data\": 70}]");
		Play.key();
		Play.tap("MainScene", "onFriendsButtonClick");
		// The friends button loads the messages; the test waits for the list before opening the
		// inbox.
		until(() => GameState.instance.me.messageDatas != null);
		Play.key();
		Play.tap("MainScene", "onMessageButtonClick");
		string panel = menus + "MessageMenu/panelContainer/messagePanelPrefab(Clone)";
		string inbox = Play.show(menus + "MessageMenu");
		Assert.Contains("messageText: Sushi Snatch sent you 50 diamonds.", inbox);
		Assert.DoesNotContain("70", inbox);
		// Both taps go to the first panel with this name. The end state proves they accepted the
		// two shown messages once each: 50 diamonds, one VerBomb in the local save and an empty
		// list.
		Play.tap(panel, "onAcceptButtonClick");
		Play.tap(panel, "onAcceptButtonClick");
		Assert.Equal(50, GameState.instance.me.diamond);
		Assert.Equal(1, new SaveManager().getPlayerAbilities(GameState.instance.localSaveId)[AbilityConfigId.VerBomb]);
		Assert.Empty(GameState.instance.me.messageDatas);
		Assert.Contains("messageText: No messages.", Play.show(menus + "MessageMenu"));

		// The offline variable makes the next refresh fail with the timeout text. The message
		// list's scroll rect stays enabled.
		Environment.SetEnvironmentVariable("STUB_OFFLINE", "1");
		Play.tap(menus + "MessageMenu", "onRefreshButtonClick");
		Assert.Contains("messageText: Connection timed out. Please try again.", Play.show(menus + "ErrorMenu"));
		Assert.True(manager.messageMenu.scrollRect.enabled);
		// A server's own message shows as it is.
		manager.errorMenu.showMenu(ErrorMsgType.ServerError, "Inbox closed");
		Assert.Contains("messageText: Inbox closed", Play.show(menus + "ErrorMenu"));
	}
}
