using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MessagePanel : MonoBehaviour {
	public Text messageText;
	public Text acceptButtonText;

	public int messageId;
	private MessageData messageData;

	public void init(int messageId, MessageData messageData) {
		this.messageId = messageId;
		this.messageData = messageData;
		updateMessageText();
	}

	public void updateMessageText() {
		string senderName = Language.Get("SUSHI_SNATCH");
		if (GameState.instance.installedFriends.ContainsKey(messageData.friendId)) {
			senderName = GameState.instance.installedFriends[messageData.friendId].name;
		}
		messageText.text = string.Format(Language.Get(kindKey()), senderName, GameUtil.formatInteger(messageData.data));
		acceptButtonText.text = Language.Get("ACCEPT");
	}

	/// <summary>
	/// Gives what the message carries (its data is the amount, or the ability's id), then removes
	/// the message, so it is given once. An energy request carries nothing for the player.
	/// </summary>
	public void onAcceptButtonClick() {
		PlayerData me = GameState.instance.me;
		switch (kindKey()) {
		case "MESSAGE_ENERGY_GIFT":
			me.setEnergy(me.energy + messageData.data);
			break;
		case "MESSAGE_DIAMONDS_GIFT":
			me.setDiamond(me.diamond + messageData.data);
			break;
		case "MESSAGE_COINS_GIFT":
			me.setCoins(me.coins + messageData.data);
			break;
		case "MESSAGE_ABILITY_GIFT":
			SaveManager saveManager = new SaveManager();
			Dictionary<AbilityConfigId, int> abilities = saveManager.getPlayerAbilities(GameState.instance.localSaveId);
			AbilityConfigId abilityConfigId = (AbilityConfigId)messageData.data;
			abilities[abilityConfigId] = (abilities.ContainsKey(abilityConfigId) ? abilities[abilityConfigId] : 0) + 1;
			saveManager.setPlayerAbilities(GameState.instance.localSaveId, abilities);
			break;
		}
		// A gift is saved over the server's copy, as other gains are.
		GameState.instance.askedToOverwriteData = false;
		GameState.instance.saveDataToServer(1, true);
		MenuManager.instance.messageMenu.deleteMessage(messageId);
	}

	/// <summary>
	/// The language key of the message's kind, which also says what accepting it gives.
	/// </summary>
	private string kindKey() {
		switch (messageData.messageDataType) {
		case MessageDataType.ENERGY_REQUEST:
			return "MESSAGE_ENERGY_REQUEST";
		case MessageDataType.ENERGY_ACCEPT:
			return "MESSAGE_ENERGY_GIFT";
		case MessageDataType.GIVE_DIAMONDS:
		case MessageDataType.RANKING_FIRST_PRIZE_DIAMOND:
		case MessageDataType.RANKING_SECOND_PRIZE_DIAMOND:
		case MessageDataType.RANKING_THIRD_PRIZE_DIAMOND:
			return "MESSAGE_DIAMONDS_GIFT";
		case MessageDataType.GIVE_COINS:
		case MessageDataType.RANKING_FIRST_PRIZE_COIN:
		case MessageDataType.RANKING_SECOND_PRIZE_COIN:
		case MessageDataType.RANKING_THIRD_PRIZE_COIN:
		case MessageDataType.RANKING_FOURTH_PRIZE_COIN:
		case MessageDataType.RANKING_FIFTH_PRIZE_COIN:
		case MessageDataType.RANKING_SIXTH_PRIZE_COIN:
		case MessageDataType.RANKING_SEVENTH_PRIZE_COIN:
		case MessageDataType.RANKING_EIGHTH_PRIZE_COIN:
		case MessageDataType.RANKING_NINTH_PRIZE_COIN:
		case MessageDataType.RANKING_TENTH_PRIZE_COIN:
			return "MESSAGE_COINS_GIFT";
		default:
			return "MESSAGE_ABILITY_GIFT";
		}
	}
}
