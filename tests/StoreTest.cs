using System;
using UnityEngine;
using Xunit;
using static Support;

// The diamond store through the billing stand-in, the video for energy, and the interstitial rule.
public class StoreTest {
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
		Assert.DoesNotContain("messageText", store);

		Play.tap(menus + "BuyDiamondMenu", "onBuyButtonClick", 1);
		StubEngine.Run(1f);
		Assert.Equal(10, GameState.instance.me.diamond);
		Assert.Contains("messageText: The purchase was not completed.", Play.show(menus + "BuyDiamondMenu"));
		Assert.False(GameState.instance.me.hasMadePurchase);
	}

	[Fact]
	public void completedPurchaseAddsThePackShowsThanksAndPostsTheTransaction() {
		boot(",\"diamond\":10,\"energy\":5" + signedIn);
		Unibiller.CompletePurchaseForTest(pack350);
		until(() => Server.StandInServer.transactions.Count > 0);
		Assert.Equal(360, GameState.instance.me.diamond);
		Assert.Contains("descriptionText: You received 350 diamonds!", Play.show(menus + "ThanksMenu"));
		Assert.Equal(new[] { pack350 }, Server.StandInServer.transactions);
		Assert.True(GameState.instance.me.hasMadePurchase);

		// In a round, the game scene's handler adds them.
		Play.tap("MainScene", "onPlayButtonClick");
		StubEngine.Run(2f);
		Unibiller.CompletePurchaseForTest(pack350);
		Assert.Equal(("Game", 710), (GameState.instance.currentScene.sceneName, GameState.instance.me.diamond));

		// Outside a scene with a handler (the start splash sets none) the diamonds are still added.
		IAPManager.instance.onBoughtFunc = null;
		Unibiller.CompletePurchaseForTest(pack350);
		Assert.Equal(1060, GameState.instance.me.diamond);
	}

	[Fact]
	public void watchingAVideoForEnergyAddsOne() {
		boot(",\"energy\":0");
		Play.tap("MainScene", "onPlayButtonClick");
		Play.tap(menus + "BuyEnergyMenu", "onVideoButtonClick");
		StubEngine.Run(16f);
		Assert.Equal(0, GameState.instance.me.energy);
		Play.tap(menus + "VideoRewardMenu", "onClaimButtonClick");
		Assert.Equal(1, GameState.instance.me.energy);
	}

	// Plays one round from the main scene and back; returns what the ads printed.
	static string round() {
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
		string[] logs = { round(), round(), round(), round(), round() };
		Assert.Equal(new[] { false, false, true, false, true }, Array.ConvertAll(logs, log => log.Contains("Ad shown: interstitial")));
		Assert.Equal(9, GameState.instance.me.playCount);
		// Back in the main scene after the sixth game, the banner loads and shows.
		Assert.Equal(new[] { false, true }, new[] { logs[0].Contains("Ad shown: banner"), logs[1].Contains("Ad shown: banner") });

		MenuManager.instance.removeAdsMenu.onBuyButtonClick();
		Assert.True(GameState.instance.me.hasRemovedAds);
		Assert.DoesNotContain("Ad shown", round() + round());
	}
}
