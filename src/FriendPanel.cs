/*
 * One row of the friends list for a Facebook friend. init stores the friend and draws the invite
 * button, and a click sends a Facebook app request. The request's callback records the invite and
 * grants diamonds while under the limit. It then saves and refreshes this row and the friends
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendPanel : MonoBehaviour {
	public Text nameText;
	public Button inviteButton;
	public Text inviteButtonText;
	public Text rewardText;

	public FBFriend fbFriend;

	public void init(FBFriend fbFriend) {
		this.fbFriend = fbFriend;
		nameText.text = fbFriend.name;
		updateInviteButton();
	}

	/// <summary>
	/// A friend is invited once; the diamond reward shows while the invites are under the limit.
	/// </summary>
	public void updateInviteButton() {
		bool isInvited = GameState.instance.me.hasInvitedFriend(fbFriend.id);
		inviteButton.interactable = !isInvited;
		inviteButtonText.text = isInvited ? Language.Get("INVITED") : Language.Get("INVITE");
		rewardText.text = "+" + GameState.INVITE_FRIEND_DIAMOND_REWARD;
		// The reward line hides once this friend is invited or the invite count reaches the limit;
		// with a limit of 10 and 10 friends invited, no row shows it.
		rewardText.gameObject.SetActive(!isInvited && GameState.instance.me.getInvitedFriendsCount() < GameState.INVITE_FRIEND_REWARD_LIMIT);
	}

	public void onInviteButtonClick() {
		FB.AppRequest(
			Language.Get("JOIN_ME_SUSHI_SNATCH"),
			new string[] { fbFriend.id },
			null,
			null,
			null,
			string.Empty,
			Language.Get("JOIN_ME_SUSHI_SNATCH"),
			onAppRequestCB
		);
	}

	/// <summary>
	/// A sent request counts the friend once and gives the reward while under the limit.
	/// </summary>
	private void onAppRequestCB(FBResult result) {
		if (result.Error != null) {
			MenuManager.instance.errorMenu.showMenu(ErrorMsgType.FacebookError, result.Error);
			return;
		}
		// A friend already recorded is ignored here, so a repeated request gives no second reward.
		if (!GameState.instance.me.hasInvitedFriend(fbFriend.id)) {
			// The count is checked before this friend is added, so the invite that brings the
			// count up to the limit still earns the reward.
			if (GameState.instance.me.getInvitedFriendsCount() < GameState.INVITE_FRIEND_REWARD_LIMIT) {
				GameState.instance.me.setDiamond(GameState.instance.me.diamond + GameState.INVITE_FRIEND_DIAMOND_REWARD);
			}
			GameState.instance.me.addInvitedFriend(fbFriend.id);
			GameState.instance.askedToOverwriteData = false;
			GameState.instance.saveDataToServer(1, true);
			updateInviteButton();
			MenuManager.instance.friendsMenu.onInvitedFriend(fbFriend.id);
		}
	}

	public void updateLocale() {
		updateInviteButton();
	}
}
