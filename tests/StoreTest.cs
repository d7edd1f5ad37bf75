/*
 * Checks the diamond store listing and purchases, video rewards for energy, the remove-ads prompt
 * and how often interstitial ads show. With no energy, pressing play opens the buy-energy menu,
 * and its buy button leads on to the diamond store. Purchases are completed through
 * `Unibiller.CompletePurchaseForTest`, and `StandInServer.transactions` records what was posted.
 * `round` plays one game and captures console output, so ad display is checked by the "Ad shown"
 * lines it prints.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Support;

// The diamond store through the billing stand-in, the video for energy, and the interstitial rule.
public class StoreTest {
	/// <summary>
	/// Product id of the 350-diamond pack, listed at index 1 in the store.
	/// </summary>
	const string pack350 = "com.calbevia.sushi.diamond.350";

	[Fact]
	public void storeListsTheFivePacksAndAnUnpaidPurchaseAddsNothing() {
		boot(",\"diamond\":10,\"energy\":0");
		Play.tap("MainScene", "onPlayButtonClick");
		Play.tap(menus + "BuyEnergyMenu", "onBuyButtonClick");
		string store = Play.show(menus + "BuyDiamondMenu");
		Assert.Contains("packDiamondText0: 100", store);
		Assert.Contains("packDiamondText1: 350", store);
		Assert.Contains("packDiamondText4: 10,000", store);
		Assert.Contains("packPriceText4: $49.99", store);

		// Tapping buy and running a second without completion leaves the 10 diamonds and the
		// purchase flag untouched.
		Play.tap(menus + "BuyDiamondMenu", "onBuyButtonClick", 1);
		StubEngine.Run(1f);
		Assert.Equal(10, GameState.instance.me.diamond);
		Assert.False(GameState.instance.me.hasMadePurchase);
	}

	[Fact]
	public void completedPurchaseAddsThePackShowsThanksAndPostsTheTransaction() {
		// `signedIn` is appended so the completed purchase is posted to the server.
		boot(",\"diamond\":10,\"energy\":5" + signedIn);
		Unibiller.CompletePurchaseForTest(pack350);
		until(() => Server.StandInServer.transactions.Count > 0);
		// 10 + 350 = 360 once the transaction has posted.
		Assert.Equal(360, GameState.instance.me.diamond);
		Assert.Contains("descriptionText: You received 350 diamonds!", Play.show(menus + "ThanksMenu"));
		Assert.Equal(new[] { pack350 }, Server.StandInServer.transactions);
		Assert.True(GameState.instance.me.hasMadePurchase);

		// In a round, the game scene's handler adds them.
		Play.tap("MainScene", "onPlayButtonClick");
		StubEngine.Run(2f);
		Unibiller.CompletePurchaseForTest(pack350);
		// A second pack in a round gives 360 + 350 = 710 while the game scene stays current.
		Assert.Equal(("Game", 710), (GameState.instance.currentScene.sceneName, GameState.instance.me.diamond));
	}

	[Fact]
	public void aVideoAddsOneEnergyFiveTimesADay() {
		PlayerData me = boot(",\"energy\":0");
		BuyEnergyMenu menu = MenuManager.instance.buyEnergyMenu;
		for (int i = 0; i < 5; i++) {
			menu.showMenu();
			Assert.Contains("videoButtonText", Play.show(menus + "BuyEnergyMenu"));
			Play.tap(menus + "BuyEnergyMenu", "onVideoButtonClick");
			// Sixteen seconds let the video finish; energy is still i until the claim button is
			// pressed, then becomes i + 1.
			StubEngine.Run(16f);
			Assert.Equal(i, me.energy);
			Play.tap(menus + "VideoRewardMenu", "onClaimButtonClick");
		}
		Assert.Equal(5, me.energy);
		menu.showMenu();
		// After five videos, the menu shows no video text at all.
		Assert.DoesNotContain("video", Play.show(menus + "BuyEnergyMenu"));

		// A full count from an earlier day counts as none.
		restart(",\"energy\":0,\"videoForEnergyCount\":5,\"videoForEnergyTimestamp\":" + (GameUtil.currentTimestamp() - 86400));
		Play.tap("MainScene", "onPlayButtonClick");
		Assert.Contains("videoButtonText", Play.show(menus + "BuyEnergyMenu"));
	}

	[Fact]
	public void removeAdsPromptShowsOnceAfterSevenGamesUntilAdsAreRemoved() {
		boot(",\"playCount\":7");
		StubEngine.Run(2f);
		Assert.Empty(Play.show(menus + "RemoveAdsMenu"));
		restart(",\"playCount\":8,\"removedAds\":true");
		StubEngine.Run(2f);
		Assert.Empty(Play.show(menus + "RemoveAdsMenu"));
		restart(",\"playCount\":8");
		StubEngine.Run(2f);
		Assert.Contains("titleText: Remove Ads", Play.show(menus + "RemoveAdsMenu"));
		// Saving writes the prompt's shown state to disk before the reboot reads it, so the second
		// boot at play count 8 shows nothing.
		ObscuredPrefs.Save();
		Play.boot(false);
		StubEngine.Run(2f);
		Assert.Empty(Play.show(menus + "RemoveAdsMenu"));
	}

	// Plays one round from the main scene and back; returns what the ads printed.
	static string round() {
		// Console output is redirected only while the round runs.
		return printed(() => {
			play();
			Play.tap("GameScene", "endGame");
			StubEngine.Run(3f);
			Play.tap(menus + "ResultsMenu", "onContinueButtonClick");
			StubEngine.Run(3f);
		});
	}

	[Fact]
	public void interstitialShowsEveryOtherGameAfterSixUntilAdsAreRemoved() {
		boot(",\"energy\":7,\"diamond\":500,\"playCount\":4");
		// Play count 4 makes these games 5 to 9; interstitials are expected after games 7 and 9
		// only.
		string[] logs = { round(), round(), round(), round(), round() };
		Assert.Equal(new[] { false, false, true, false, true }, Array.ConvertAll(logs, log => log.Contains("Ad shown: interstitial")));
		Assert.Equal(9, GameState.instance.me.playCount);
		// Back in the main scene after the sixth game, the banner loads and shows.
		Assert.Equal(new[] { false, true }, new[] { logs[0].Contains("Ad shown: banner"), logs[1].Contains("Ad shown: banner") });

		// Calling the handler directly sets `hasRemovedAds`; games 10 and 11 then print no ad,
		// although game 11 would otherwise show an interstitial.
		MenuManager.instance.removeAdsMenu.onBuyButtonClick();
		Assert.True(GameState.instance.me.hasRemovedAds);
		Assert.DoesNotContain("Ad shown", round() + round());
	}
}
