using UnityEngine;
using Xunit;
using static Support;

// Facebook through the sign-in stand-in (profile.json): the ranking, the friends' invites, and Google Play achievements.
public class SocialTest {
	// A returning player (tutorial done) with more saved values, on the main scene.
	static PlayerData boot(string save) {
		Support.boot(save);
		Play.key();
		return GameState.instance.me;
	}

	[Fact]
	public void ranksByScoreAndMovesThePlayerToTheFacebookIdOnSignIn() {
		PlayerData me = boot(",\"rankingScore\":7000");
		RankingMenu ranking = GameState.instance.mainScene.rankingMenu;
		Assert.Contains("4. Whassabi 8,000\n5. You 7,000\n6. Rice Rice Baby 6,500\n", ranking.rankingText.text);
		// A round's coins, as the game scene hands them on.
		RankingManager.instance.updateRankingScore(2500);
		Assert.Contains("2. Rice and Roll 10,000\n3. You 9,500\n4. Best Fishes 9,000\n", ranking.rankingText.text);
		// Without a Facebook id the player stands as "201" and the score stays unsaved when a menu opens.
		Play.tap("MainScene", "onSettingsButtonClick");
		Assert.Equal(("201", true), (me.rankingPortalId, me.hasUnsavedRankingScore));
		Play.tap(menus + "SettingsMenu", "onCloseButtonClick");

		Play.tap("MainScene/uiPanel/RankingMenu", "doConnectClick");
		StubEngine.Run(1f);
		Assert.Equal("1000000001", me.rankingPortalId);
		Assert.False(me.rankingDatas.ContainsKey("201"));
		Assert.Contains("3. You 9,500\n", ranking.rankingText.text);
		Assert.Contains("12. Alex Chef 1,200\n13. Kim Roller 850\n14. Lee Wasabi 300\n", ranking.rankingText.text);
		Assert.False(ranking.connectButton.activeSelf);
		Play.tap("MainScene", "onSettingsButtonClick");
		StubEngine.Step();
		Assert.False(me.hasUnsavedRankingScore);
	}

	[Fact]
	public void invitingAFriendRewardsOnceWhileUnderTheLimit() {
		string invited = "";
		for (int i = 0; i < 98; i++) {
			invited += (i > 0 ? "," : "") + "\\\"earlier" + i + "\\\"";
		}
		PlayerData me = boot(",\"invitedFriends\":\"[" + invited + "]\"");
		Play.tap("MainScene", "onFriendsButtonClick");
		StubEngine.Run(1f);
		FriendsMenu menu = MenuManager.instance.friendsMenu;
		Assert.Equal(5, menu.panelContainer.transform.childCount);
		FriendPanel[] panels = new FriendPanel[5];
		for (int i = 0; i < 5; i++) {
			panels[i] = menu.panelContainer.transform.GetChild(i).GetComponent<FriendPanel>();
		}
		Assert.Equal(("Robin Nori", "Pat Ikura"), (panels[0].nameText.text, panels[4].nameText.text));

		panels[0].onInviteButtonClick();
		StubEngine.Step();
		panels[0].onInviteButtonClick();
		StubEngine.Step();
		Assert.Equal((5, 99), (me.diamond, me.getInvitedFriendsCount()));
		Assert.Equal(("Invited", false), (panels[0].inviteButtonText.text, panels[0].inviteButton.interactable));
		// The 100th invite is the last rewarded; the others lose their reward mark.
		panels[1].onInviteButtonClick();
		StubEngine.Step();
		Assert.False(panels[2].rewardText.gameObject.activeSelf);
		panels[2].onInviteButtonClick();
		StubEngine.Step();
		Assert.Equal((10, 101), (me.diamond, me.getInvitedFriendsCount()));
		Assert.Equal("Invite Friends (100/100)", menu.invitedCountText.text);

		Play.tap(menus + "FriendsMenu/friendFilterInput", "set_text", "NORI ");
		menu.onFriendFilterUpdated();
		Assert.Equal((true, false), (panels[0].gameObject.activeSelf, panels[1].gameObject.activeSelf));
	}

	[Fact]
	public void connectingGooglePlayUnlocksTheHeldAchievements() {
		PlayerData me = boot(",\"achievements\":\"[{\\\"achievement_id\\\":1008,\\\"collected\\\":false}]\"");
		Play.tap("MainScene", "onSettingsButtonClick");
		Play.tap(menus + "SettingsMenu", "onGooglePlayButtonClick");
		StubEngine.Run(1f);
		Assert.True(me.hasLoginToGoogle);
		Assert.True(me.getAchievementStatus(AchievementConfigId.GooglePeoplePerson));
	}
}
