/*
 * Two tests drive the gacha menu through taps on a booted returning player whose save lists
 * customers C_1 upward at one level. The first checks the card grid, what each spin costs and
 * shows, and the unlock achievement. The second checks the odds picker, the bill and appetite
 * formulas, and the refund of a customer already at its cap. Each test finds the drawn customer or
 * result only through the player data and the menus' active objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Support;

// The customers (gacha): the card list, the spins and their results, refunds and the unlock achievements.
public class GachaTest {
	// A returning player (tutorial done) holding the customers C_1 to C_count at one level, in the open gacha menu.
	static PlayerData boot(int coins, int diamond, int count, int level) {
		string gachas = "";
		for (int i = 1; i <= count; i++) {
			// Each entry's quotes are escaped because the array is itself a JSON string inside the
			// prefs object; count 0 gives an empty array.
			gachas += (i > 1 ? "," : "") + "{\\\"id\\\":\\\"C_" + i + "\\\",\\\"level\\\":" + level + "}";
		}
		Support.boot(",\"coins\":" + coins + ",\"diamond\":" + diamond + ",\"gachas\":\"[" + gachas + "]\"");
		Play.key();
		// Boots into the open gacha menu, so the tests can tap its handlers directly.
		Play.tap("MainScene", "onGachaButtonClick");
		return GameState.instance.me;
	}

	[Fact]
	public void spinsChargeAndShowTheResultAndTheFifteenthCustomerGivesItsRewardOnce() {
		PlayerData me = boot(9000, 300, 14, 1);
		GachaMenu menu = MenuManager.instance.gachaMenu;
		GachaResultMenu result = MenuManager.instance.gachaResultMenu;
		// The grid always holds all 50 customers, unlocked or not; a locked one shows in black
		// with its level hidden.
		Assert.Equal(50, menu.gachaPanelContainer.childCount);
		GachaPanel first = menu.gachaPanelContainer.GetChild(0).GetComponent<GachaPanel>();
		GachaPanel last = menu.gachaPanelContainer.GetChild(49).GetComponent<GachaPanel>();
		Assert.Equal(("C_1", Color.white, "1"), (first.gachaConfigId, first.gachaImage.color, first.levelText.text));
		Assert.Equal(("C_50", Color.black, false), (last.gachaConfigId, last.gachaImage.color, last.levelText.gameObject.activeSelf));

		// The diamond odds never draw a one-star customer, so the 15th is new.
		Play.tap(menus + "GachaMenu", "onDiamondSpinButtonPress");
		// The diamond spin takes 200 here, from 300 down to 100.
		Assert.Equal((100, 15), (me.diamond, me.getGachaUnlockedCount()));
		Assert.True(result.gameObject.activeSelf && result.newGO.activeSelf && !result.levelUpGO.activeSelf && !result.isMaxedGO.activeSelf);
		// The spin-again button and the refund check only appear a frame after the result.
		StubEngine.Step();
		Assert.True(result.spinAgainButton.activeSelf);
		Assert.False(MenuManager.instance.gachaRefundMenu.gameObject.activeSelf);
		Play.tap(menus + "GachaResultMenu", "onAcceptButtonClicked");
		Assert.True(me.hasAchievement(AchievementConfigId.PeoplePerson) && me.hasAchievement(AchievementConfigId.GooglePeoplePerson));
		Assert.Contains("titleText: Unlock 15 customers", Play.show(menus + "CalbeviaRewardMenu"));
		Assert.Equal(("15/50", "Customers 15/50"), (menu.uniqueCustNumText.text, GameState.instance.mainScene.rankingMenu.uniqueCustsText.text));
		Play.tap(menus + "CalbeviaRewardMenu", "onCloseButtonClick");
		// A second check after closing must not reopen the reward, so it is given only once.
		GameState.instance.mainScene.checkCalbeviaAchievement();
		Assert.False(MenuManager.instance.calbeviaRewardMenu.gameObject.activeSelf);

		// The levels are saved before the coin spin, since the drawn customer is only known as the
		// one whose level changed.
		Dictionary<string, int> before = new Dictionary<string, int>();
		foreach (string id in GachaCollection.gachaConfigIds) {
			before[id] = me.getGachaLevel(id);
		}
		Play.tap(menus + "GachaMenu", "onSpinButtonPress");
		string drawn = GachaCollection.gachaConfigIds.Find(id => me.getGachaLevel(id) != before[id]);
		// The coin spin takes 5000, from 9000 down to 4000.
		Assert.Equal((4000, before[drawn] + 1), (me.coins, me.getGachaLevel(drawn)));
		Assert.Equal((before[drawn] == 0, before[drawn] > 0), (result.newGO.activeSelf, result.levelUpGO.activeSelf));
		int level = me.getGachaLevel("C_1");
		Assert.Equal((2, level + 1), (me.unlockGacha("C_1"), me.getGachaLevel("C_1")));
		// Spinning again with 4000 coins closes the card and opens the coin shop instead.
		Play.tap(menus + "GachaResultMenu", "onSpinAgainButtonClicked");
		// 4000 coins are fewer than the 5000 a coin spin took, so the shop opens and nothing is
		// charged.
		Assert.True(MenuManager.instance.buyCoinMenu.gameObject.activeSelf && !result.gameObject.activeSelf);
		Assert.Equal(4000, me.coins);
	}

	[Fact]
	public void drawsByRarityLevelsUpToTheCapAndRefundsAMaxedCustomer() {
		// Every customer is at level 30, so any draw is a maxed one.
		PlayerData me = boot(5000, 200, 50, 30);
		GachaMenu menu = MenuManager.instance.gachaMenu;
		List<List<string>> pools = GachaCollection.rarityGachaConfigIds;
		Assert.All(pools, pool => Assert.NotEmpty(pool));
		// One roll in [0, total); each chance is an upper bound, checked from the rarest down.
		Assert.Same(pools[4], menu.gachaListRandomizer(1, 1, 1, 1, 1, 1));
		// The roll is 0 here: 0 < 0 fails for the rarest, so the next pool, whose bound is 1, is
		// picked.
		Assert.Same(pools[3], menu.gachaListRandomizer(0, 1, 1, 1, 1, 1));
		Assert.Same(pools[2], menu.gachaListRandomizer(0, 0, 1, 1, 1, 1));
		Assert.Same(pools[1], menu.gachaListRandomizer(0, 0, 0, 1, 1, 1));
		Assert.Same(pools[0], menu.gachaListRandomizer(0, 0, 0, 0, 1, 1));
		for (int i = 0; i < 200; i++) {
			// With the fifth chance at 0, no roll in 200 tries may land in the commonest pool.
			Assert.NotSame(pools[0], menu.gachaListRandomizer(20, 70, 180, 200, 0, 200));
		}

		// Rarity 2, base appetite 5 and bill 50: the bill rises by rarity + 1 a level, the appetite by 0.2, cut to whole.
		GachaConfig chef = GachaCollection.gachaConfigs["C_21"];
		// At level 4 the bill is 50 + 3 × 4 = 62, and the appetite is 5 + 0.8 = 5.8, cut to 5.
		Assert.Equal((62, 5), (GachaCollection.getBill(chef, 4), GachaCollection.getLife(chef, 4)));
		// Unlocking at the cap leaves the level at 30.
		Assert.Equal((1, 30), (me.unlockGacha("C_21"), me.getGachaLevel("C_21")));
		Assert.Equal(200, me.getGachaMovesUnlockedCount());

		Play.tap(menus + "GachaMenu", "onSpinButtonPress");
		Assert.Equal(2500, me.coins);
		Assert.True(MenuManager.instance.gachaResultMenu.isMaxedGO.activeSelf);
		// The refund menu opens a frame after the maxed result shows.
		StubEngine.Step();
		Assert.True(MenuManager.instance.gachaRefundMenu.gameObject.activeSelf);
		Play.tap(menus + "GachaRefundMenu", "onContinueClick");
		Play.tap(menus + "GachaResultMenu", "onAcceptButtonClicked");
		Play.tap(menus + "GachaMenu", "onDiamondSpinButtonPress");
		// Here the diamond spin takes 200 → 100, and the refund flow does not stop a later spin.
		Assert.Equal(100, me.diamond);
	}
}
