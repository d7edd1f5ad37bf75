using System;
using UnityEngine;
using Xunit;
using static Support;

// The portal overlay (Calbevia) through the start: sign-in, its data, the tabs and the daily reward messages.
public class PortalTest : IDisposable {
	const string C = "Calbevia/calbeviaCanvas";
	const string Login = C + "/PnlLoginPortrait";
	const string Main = C + "/PnlMainPortrait";
	const string Message = C + "/PnlMessage";

	static void untilMessage(string text) {
		until(() => Play.show(Message).Contains(text));
	}

	// Opens the signed-in portal (by the main scene's button unless another handler is given) and closes the login
	// reward messages (none when the start's load was retried after the reward was given).
	static void open(string path = "MainScene", string method = "onCalbeviaButtonClick") {
		Play.tap(path, method);
		// Escape closes one message at a time. The cap of five keeps the loop finite if a message
		// never closes. The assert then proves the portal itself stayed open.
		for (int i = 0; i < 5 && Play.show(Message) != ""; i++) {
			Play.key();
		}
		Assert.True(Calbevia.Instance.isOpen);
	}

	public void Dispose() {
		Environment.SetEnvironmentVariable("STUB_SERVER_DATA", null);
	}

	[Fact]
	public void signsInAndShowsTheDataAndTheLoginRewards() {
		boot();
		Play.tap("MainScene", "onCalbeviaButtonClick");
		Assert.Contains("txtPlaceholderEmail: Email", Play.show(Login));
		Assert.Contains("txtBtnFacebook: Log in with Facebook", Play.show(Login));
		// set_text is the compiled name of the text property's setter, so SendMessage can call it
		// with one argument.
		Play.tap(Login + "/inputEmail", "set_text", "mika@mail.example");
		Play.tap(Login, "Login");
		// With only the email filled, the error shows at once, with no server round trip.
		Assert.Contains("txtError: " + GnLanguage.Get("PLEASE_FILL_IN_ALL_FIELDS"), Play.show(Login));
		Play.tap(Login + "/inputPassword", "set_text", "wrong");
		Play.tap(Login, "Login");
		// The wrong-password error comes back from the server later, so the test waits for it.
		until(() => Play.show(Login).Contains("txtError: Invalid email or password"));

		Play.tap(Login + "/inputPassword", "set_text", "sushi123");
		Play.tap(Login, "Login");
		until(() => Play.show(Message) != "");
		// The login reward is one message: the gcoin line, then "\n", then the XP line.
		Assert.Contains(string.Format(GnLanguage.Get("LOGIN_REWARD"), "100") + "\n" + string.Format(GnLanguage.Get("LOGIN_REWARD_XP"), "20"), Play.show(Message));
		string main = Play.show(Main);
		foreach (string text in new[] { "lblName: Mika Tan", "lblLvl: Lv. 3", "lblXp: 10/200", "lblGcoin: 5,100", "lblGcash: 80", "lblGames: More Games" }) {
			Assert.Contains(text, main);
		}
		Assert.Equal("token-mika", GameState.instance.me.calbeviaAccessToken);
		// Escape moves from the reward message to the level-up message, then closes that. Only the
		// third Escape closes the portal.
		Play.key();
		Assert.Contains(string.Format(GnLanguage.Get("LEVEL_UP"), "3"), Play.show(Message));
		Play.key();
		Assert.True(Calbevia.Instance.isOpen);
		Play.key();
		Assert.False(Calbevia.Instance.isOpen);
	}

	[Fact]
	public void xpListedBeforeTheCoinsStillMergesIntoTheLoginRewardThenTheLevelUp() {
		// The reward file lists Xp before Gcoin, yet the message still puts the gcoin line first
		// and the level-up after it.
		boot(signedIn, "daily_reward.json", "{\"Xp\": 20, \"Gcoin\": 100}");
		Play.tap("MainScene", "onCalbeviaButtonClick");
		untilMessage(string.Format(GnLanguage.Get("LOGIN_REWARD"), "100") + "\n" + string.Format(GnLanguage.Get("LOGIN_REWARD_XP"), "20"));
		Play.key();
		Assert.Contains(string.Format(GnLanguage.Get("LEVEL_UP"), "3"), Play.show(Message));
	}

	[Fact]
	public void aStoredTokenSignsInAndAGainedAchievementIsClaimedOnce() {
		// A stored token signs in at boot, but the portal stays closed until the reward menu's
		// redeem opens it. Achievement 9 starts uncollected.
		boot(signedIn + ",\"achievements\":\"[{\\\"achievement_id\\\":9,\\\"collected\\\":false}]\"");
		Assert.False(Calbevia.Instance.isOpen);
		open(menus + "CalbeviaRewardMenu", "onRedeemClick");
		// The gcoin baseline is read after opening, so rewards already given at sign-in are
		// included.
		long gcoin = Calbevia.Instance.user.gcoin;
		string row = Main + "/PnlMainFreeGcoins/scroll/panel/panelRewardItem(Clone)";
		Assert.Contains("txtName: Open for Business", Play.show(row));
		Play.tap(row, "ClickRedeem");
		untilMessage(string.Format(GnLanguage.Get("RECEIVED_GCOINS"), "25,000"));
		Assert.Contains("lblGcoin: " + (gcoin + 25000).ToString("N0"), Play.show(Main));
		Assert.True(GameState.instance.me.getAchievementStatus(AchievementConfigId.OpenForBusiness));
		Play.key();
		// A second redeem of the same row gives the already-redeemed message and no gcoins.
		Play.tap(row, "ClickRedeem");
		untilMessage(GnLanguage.Get("REWARD_REDEEMED_PREVIOUSLY"));
		Play.key();

		// The video row: the ad plays, then the server gives its gcoins.
		Play.tap(Main + "/PnlMainFreeGcoins/scroll/panel/panelRewardItem", "ClickRedeem");
		untilMessage(string.Format(GnLanguage.Get("RECEIVED_GCOINS"), "50"));
		Assert.Contains("lblGcoin: " + (gcoin + 25050).ToString("N0"), Play.show(Main));
	}

	[Fact]
	public void buysWithEnoughGcoinsAndIsRefusedWhenShort() {
		boot(signedIn);
		open();
		long gcoin = Calbevia.Instance.user.gcoin;
		Play.tap(Main, "DisplayShop");
		// The first cloned shop item costs more than the user has, so it is refused. The template
		// row costs 2,000 gcoins and gives 50 diamonds after ConfirmPurchase.
		Play.tap(Main + "/PnlMainShop/scroll/panel/panelShopItem(Clone)", "ClickBuy");
		Assert.Contains(GnLanguage.Get("INSUFFICIENT_GCOINS"), Play.show(Message));
		Play.key();
		Play.tap(Main + "/PnlMainShop/scroll/panel/panelShopItem", "ClickBuy");
		Play.tap(Message, "ConfirmPurchase");
		untilMessage(string.Format(GnLanguage.Get("RECEIVED_ITEM"), "50 Diamonds"));
		Assert.Contains("lblGcoin: " + (gcoin - 2000).ToString("N0"), Play.show(Main));
		Assert.Equal(50, GameState.instance.me.diamond);
	}

	[Fact]
	public void aPromoCodeIsRedeemedOnce() {
		boot(signedIn);
		open();
		Play.tap(Main, "DisplayPromoCode");
		// In order: a valid code, the same code again, an unknown code and an empty one. Only the
		// first gives anything, so the diamonds end at 100.
		string[] codes = { "SUSHI100", "SUSHI100", "NOPE", "" };
		string[] texts = { string.Format(GnLanguage.Get("RECEIVED_ITEM"), "x100"), GnLanguage.Get("PROMO_CODE_CLAIMED_PREVIOUSLY"), GnLanguage.Get("INVALID_PROMO_CODE"), GnLanguage.Get("INVALID_PROMO_CODE") };
		for (int i = 0; i < codes.Length; i++) {
			Play.tap(Main + "/PnlMainPromoCode/panel/inputPromoCode", "set_text", codes[i]);
			Play.tap(Main + "/PnlMainPromoCode", "ClaimPromoCode");
			untilMessage(texts[i]);
			Play.key();
		}
		Assert.Equal(100, GameState.instance.me.diamond);
	}

	[Fact]
	public void gamesOffersAndHelpTabs() {
		boot(signedIn);
		open();
		// This game has no button; a game played on this platform plays; another offers its install reward.
		Play.tap(Main, "DisplayGames");
		string games = Play.show(Main + "/PnlMainGames");
		// Each pair is two lines in a row of show's output; an empty txtInstallGcoin means this
		// game offers no install reward.
		Assert.Contains("txtGenre: Casual\ntxtInstallGcoin: \n", games);
		Assert.Contains("txtGenre: Sports\ntxtBtnPlay: Play\n", games);
		Assert.Contains("txtGenre: Puzzle\ntxtInstallGcoin: 1,500\n", games);

		Play.tap(Main, "DisplayOffers");
		string scroll = Main + "/PnlMainOffers/offersContainer/scroll";
		Assert.Contains("offersPageText: 1 / 2", Play.show(Main + "/PnlMainOffers"));
		// After a drag ends at 0.7, the offers snap to the second of two pages, with the position
		// set to 1.
		Play.tap(scroll, "set_horizontalNormalizedPosition", 0.7f);
		Play.tap(scroll, "OnDragEnd");
		Assert.Contains("offersPageText: 2 / 2", Play.show(Main + "/PnlMainOffers"));
		Assert.Equal(1f, GameObject.Find(scroll).GetComponent<UnityEngine.UI.ScrollRect>().horizontalNormalizedPosition);

		Play.tap(Main, "DisplayHelp");
		Play.tap(Main + "/PnlMainHelp/panel/inputMessage", "set_text", "The rice is cold");
		Play.tap(Main + "/PnlMainHelp", "SendHelp");
		untilMessage(GnLanguage.Get("HELP_SENT"));
		Play.key();
		// Sending again with no new text gives the fill-in-all-fields message instead of another
		// send.
		Play.tap(Main + "/PnlMainHelp", "SendHelp");
		Assert.Contains(GnLanguage.Get("PLEASE_FILL_IN_ALL_FIELDS"), Play.show(Message));
	}

	[Fact]
	public void aPlayedGameWithNoEntryForThisPlatformHasNoPlayButton() {
		// The only platform entry is for android, so the played Sports game shows no play button
		// and an empty install text.
		boot(signedIn, "platforms.json", "[{\"Id\": 3, \"GameId\": 202, \"Platform\": \"android\", \"Url\": \"https://store.example/apps/lantern-puzzle\"}]");
		open();
		Play.tap(Main, "DisplayGames");
		Assert.Contains("txtGenre: Sports\ntxtInstallGcoin: \n", Play.show(Main + "/PnlMainGames"));
	}
}
