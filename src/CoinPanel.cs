/*
 * Shows the player's coin total, formatted, whenever updateCoinsAmountDisplay is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour {
	public Text coinsText;

	public void updateCoinsAmountDisplay() {
		coinsText.text = GameUtil.formatInteger(GameState.instance.me.coins);
	}
}
