using UnityEngine;
using UnityEngine.UI;

public class EnergyPanel : MonoBehaviour {
	public Text energyText;
	public Text timerText;

	public void updateEnergyAmountDisplay() {
		energyText.text = GameUtil.formatInteger(GameState.instance.me.energy) + "/" + GameUtil.formatInteger(GameState.instance.me.energyCapacity);
	}

	/// <summary>
	/// -1 means the energy is full and no regeneration is running.
	/// </summary>
	public void updateEnergyTickDisplay(int timeLeftToNextRegen) {
		if (timeLeftToNextRegen < 0) {
			timerText.text = Language.Get("MAX");
		} else {
			timerText.text = GameUtil.convertToHMS(timeLeftToNextRegen);
		}
	}
}
