/*
 * Shows one gacha character's details: its picture, name, level against the maximum for its
 * rarity, appetite and bill as GachaCollection computes them for that level, and its ability text.
 * The labels come from updateLocale, while the values are refilled on each showMenu call with a
 * config id.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoMenu : Menu {
	public Image gachaImage;
	public Text nameText;
	public Text levelLabelText;
	public Text levelValueText;
	public Text appetiteLabelText;
	public Text appetiteValueText;
	public Text billLabelText;
	public Text billValueText;
	public Text abilityLabelText;
	public Text abilityValueText;

	public void showMenu(string gachaConfigId) {
		GachaConfig gachaConfig = GachaCollection.gachaConfigs[gachaConfigId];
		int level = GameState.instance.me.getGachaLevel(gachaConfigId);
		gachaImage.sprite = Resources.Load<Sprite>(gachaConfig.textureFileName);
		nameText.text = gachaConfig.name;
		// GACHA_MAX_LEVEL is indexed from rarity 1, so a rarity-3 character reads entry 2 of the
		// array.
		levelValueText.text = level + "/" + GachaCollection.GACHA_MAX_LEVEL[gachaConfig.rarity - 1];
		appetiteValueText.text = GachaCollection.getLife(gachaConfig, level).ToString();
		billValueText.text = GachaCollection.getBill(gachaConfig, level).ToString();
		abilityValueText.text = gachaConfig.getAbilityDescription();
		base.showMenu();
	}

	public void onCloseButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onCloseButtonClick();
	}

	public override void updateLocale() {
		levelLabelText.text = Language.Get("LEVEL");
		appetiteLabelText.text = Language.Get("CUSTOMERAPPETITE");
		billLabelText.text = Language.Get("CUSTOMERPOINT");
		abilityLabelText.text = Language.Get("ABILITY");
	}
}
