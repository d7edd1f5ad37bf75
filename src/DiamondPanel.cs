/*
 * Shows the player's diamond total, formatted, whenever updateDiamondAmountDisplay is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondPanel : MonoBehaviour {
	public Text diamondText;

	public void updateDiamondAmountDisplay() {
		diamondText.text = GameUtil.formatInteger(GameState.instance.me.diamond);
	}
}
