/*
 * Shows the player's invitable Facebook friends as a filterable list of panels and tracks progress
 * toward the invite reward limit. init puts the menu in its loading state, and initWithData later
 * builds one panel per friend and sets hasInitFriends, which gates the name filter.
 * onInvitedFriend keeps the count text current, refreshes every panel's invite button when the
 * limit is first reached, and then calls the optional listener. The reachedRewardLimit flag is
 * shared between these methods so that the refresh happens at most once per init.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;
using UnityEngine.UI;
using GooglePlayGames;
using System;
using PlayFab.ClientModels;

public class FriendsMenu : Menu {

	public delegate void OnInvitedFriendCB();
	/// <summary>
	/// Optional listener, invoked at the end of onInvitedFriend after the count and buttons are
	/// refreshed; null means no one is notified.
	/// </summary>
	public OnInvitedFriendCB onInvitedFriendCBFunc;

	public Text titleText;
	public Text loadingText;
	public Text invitedCountText;
	public GameObject panelContainer;
	public GameObject friendPanelPrefab;

	public InputField friendFilterInput;
	public Text searchPlaceholderText;

	/// <summary>
	/// Becomes true once the invited count has reached INVITE_FRIEND_REWARD_LIMIT, either in
	/// initWithData or when onInvitedFriend crosses it, so the panel buttons are refreshed only on
	/// the crossing.
	/// </summary>
	private bool reachedRewardLimit;

	/// <summary>
	/// Set only at the end of initWithData; until then friendPanelList may be null, so
	/// onFriendFilterUpdated does nothing.
	/// </summary>
	public bool hasInitFriends;

	private List<FriendPanel> friendPanelList;

	/// <summary>
	/// Resets both flags and shows only the loading text; the count, search field and panel list
	/// stay hidden until initWithData fills them.
	/// </summary>
	public override void init () {
		base.init();

		this.hasInitFriends = false;
		this.reachedRewardLimit = false;

		this.loadingText.gameObject.SetActive(true);
		this.invitedCountText.gameObject.SetActive(false);
		this.friendFilterInput.gameObject.SetActive(false);

		this.panelContainer.SetActive(false);
	}

	public void onCloseButtonClick() {
		this.closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		this.onCloseButtonClick();
	}

	public void onInviteFriendButtonClick() {
		// Any exception thrown while opening the request dialog is caught, and its message is
		// shown in the Facebook error menu instead of escaping the button handler.
		try {
			FB.AppRequest( 
				Language.Get("JOIN_ME_SUSHI_SNATCH"),              // Notification text when not shown in game
				null,                                              // Recipients, if none, opens selection screen
				null,                                              // Filters
				null,                                              // Friends to exclude from the request
				null,                                              // The maximum number of people you can send to
				string.Empty,                                      // The data to post with the message, returned to your game.
				Language.Get("JOIN_ME_SUSHI_SNATCH"),              // What text to show users on the request dialog
				null// Can call another method to be alerted when everything is done
			);
		}
		catch(Exception ex) {
			MenuManager.instance.errorMenu.showMenu(ErrorMsgType.FacebookError, ex.Message);
		}
	}
		
	/// <summary>
	/// Builds panels from the dictionary in its enumeration order and swaps the loading state for
	/// the list; with an empty dictionary it shows the no-friends text instead. hasInitFriends is
	/// set in both cases.
	/// </summary>
	public void initWithData( Dictionary<string, FBFriend> invitableFriends ) {
		int count = 0;
		this.friendPanelList = new List<FriendPanel>();
		if (invitableFriends.Count > 0) {
			foreach (KeyValuePair<string, FBFriend> kvPair in invitableFriends) {
				FriendPanel panel = null;
				// The first friend is bound to the FriendPanel on friendPanelPrefab itself; only
				// the second and later friends get clones.
				if (count == 0) {
					panel = this.friendPanelPrefab.GetComponent<FriendPanel>();
				}
				else {
					GameObject panelObj = Instantiate(this.friendPanelPrefab);
					panelObj.transform.SetParent(this.panelContainer.transform);
					// SetParent keeps the world transform by default, which can change the local
					// scale, so the scale is reset to 1 after parenting.
					panelObj.transform.localScale = new Vector3(1f, 1f, 1f);
					panel = panelObj.GetComponent<FriendPanel>();
				}

				panel.init(kvPair.Value);

				this.friendPanelList.Add(panel);
				count++;
			}

			this.updateFriendsCount();

			// If the limit was already reached before this screen opened, onInvitedFriend must not
			// repeat its one-time button refresh.
			if (GameState.instance.me.getInvitedFriendsCount() >= GameState.INVITE_FRIEND_REWARD_LIMIT) {
				this.reachedRewardLimit = true;
			}

			this.loadingText.gameObject.SetActive(false);
			this.invitedCountText.gameObject.SetActive(true);
			this.friendFilterInput.gameObject.SetActive(true);

			this.panelContainer.SetActive(true);
		}
		else {
			this.loadingText.text = Language.Get("NO_FRIENDS");
			this.loadingText.gameObject.SetActive(true);
			this.invitedCountText.gameObject.SetActive(false);
			this.friendFilterInput.gameObject.SetActive(false);

			this.panelContainer.SetActive(false);
		}
		this.hasInitFriends = true;
	}		

	/// <summary>
	/// Caps the shown count at the limit: if the limit were 10 and the player had invited 12, the
	/// text would read the label followed by (10/10).
	/// </summary>
	private void updateFriendsCount() {
		int count = GameState.instance.me.getInvitedFriendsCount();
		if (count > GameState.INVITE_FRIEND_REWARD_LIMIT) {
			count = GameState.INVITE_FRIEND_REWARD_LIMIT;
		}
		this.invitedCountText.text = Language.Get("INVITE_FRIENDS") + " (" + count + "/" + GameState.INVITE_FRIEND_REWARD_LIMIT + ")";
	}

	public void onInvitedFriend( string friendId) {
		this.updateFriendsCount();

		// True only on the invite that first brings the count to the limit, so each panel updates
		// its invite button once.
		if (this.reachedRewardLimit == false && GameState.instance.me.getInvitedFriendsCount() >= GameState.INVITE_FRIEND_REWARD_LIMIT) {
			var count = this.friendPanelList.Count;
			for (var idx = 0; idx < count; idx++ ) {
				this.friendPanelList[idx].updateInviteButton();
			}
			this.reachedRewardLimit = true;
		}

		if (this.onInvitedFriendCBFunc != null) {
			this.onInvitedFriendCBFunc();
		}

	}

	/// <summary>
	/// Case-insensitive substring match on the trimmed input; an empty filter matches every name
	/// because IndexOf of an empty string returns 0, so all panels show again.
	/// </summary>
	public void onFriendFilterUpdated() {
		if (this.hasInitFriends == true) {
			string filter = this.friendFilterInput.text.Trim().ToLower();
			var count = this.friendPanelList.Count;
			for (var idx = 0; idx < count; idx++ ) {
				string friendName = this.friendPanelList[idx].fbFriend.name.ToLower();
				if (friendName.IndexOf(filter) > -1) {
					this.friendPanelList[idx].gameObject.SetActive(true);
				}
				else {
					this.friendPanelList[idx].gameObject.SetActive(false);
				}
			}
		}
	}

	public void updateLocale() {
		this.titleText.text = Language.Get("FRIENDS_TITLE");
		this.searchPlaceholderText.text = Language.Get("SEARCH_FRIENDS");

		// The loading text depends on whether any invitable friends are known, matching the text
		// initWithData leaves for an empty dictionary.
		if (GameState.instance.invitableFriends != null && GameState.instance.invitableFriends.Count > 0)
			this.loadingText.text = Language.Get("LOADING") + "...";
		else
			this.loadingText.text = Language.Get("NO_FRIENDS");

		// friendPanelList is null until initWithData has run, so panel texts and the count are
		// refreshed only after that.
		if (this.friendPanelList != null) {
			var count = this.friendPanelList.Count;
			for (var idx = 0; idx < count; idx++) {
				this.friendPanelList[idx].updateLocale();
			}
			this.updateFriendsCount();
		}
	}
}
