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
		switch (messageData.messageDataType) {
		case MessageDataType.ENERGY_REQUEST:
			messageText.text = string.Format(Language.Get("MESSAGE_ENERGY_REQUEST"), senderName);
			break;
		case MessageDataType.ENERGY_ACCEPT:
			messageText.text = string.Format(Language.Get("MESSAGE_ENERGY_GIFT"), senderName, messageData.data);
			break;
		case MessageDataType.GIVE_DIAMONDS:
		case MessageDataType.RANKING_FIRST_PRIZE_DIAMOND:
		case MessageDataType.RANKING_SECOND_PRIZE_DIAMOND:
		case MessageDataType.RANKING_THIRD_PRIZE_DIAMOND:
			messageText.text = string.Format(Language.Get("MESSAGE_DIAMONDS_GIFT"), senderName, GameUtil.formatInteger(messageData.data));
			break;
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
			messageText.text = string.Format(Language.Get("MESSAGE_COINS_GIFT"), senderName, GameUtil.formatInteger(messageData.data));
			break;
		default:
			messageText.text = string.Format(Language.Get("MESSAGE_ABILITY_GIFT"), senderName);
			break;
		}
		acceptButtonText.text = Language.Get("ACCEPT");
	}

	/// <summary>
	/// Gives what the message carries (its data is the amount, or the ability's id), then removes
	/// the message, so it is given once. An energy request carries nothing for the player.
	/// </summary>
	public void onAcceptButtonClick() {
		PlayerData me = GameState.instance.me;
		switch (messageData.messageDataType) {
		case MessageDataType.ENERGY_REQUEST:
			break;
		case MessageDataType.ENERGY_ACCEPT:
			me.setEnergy(me.energy + messageData.data);
			break;
		case MessageDataType.GIVE_DIAMONDS:
		case MessageDataType.RANKING_FIRST_PRIZE_DIAMOND:
		case MessageDataType.RANKING_SECOND_PRIZE_DIAMOND:
		case MessageDataType.RANKING_THIRD_PRIZE_DIAMOND:
			me.setDiamond(me.diamond + messageData.data);
			break;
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
			me.setCoins(me.coins + messageData.data);
			break;
		default:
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
}
