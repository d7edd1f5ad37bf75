/*
 * Holds one gacha character as loaded by GachaCollection, with display names per locale and the
 * ability it grants. name picks the player's locale and falls back to English, and
 * getAbilityDescription builds a localized sentence from the ability kind and numOfAbility.
 */
using System.Collections.Generic;

public class GachaConfig {
	public string id;
	public Dictionary<LocaleConfigId, string> nameLocale;
	public float baseLife;
	public int baseBill;
	public string textureFileName;
	public int rarity;
    /// <summary>
    /// Kept as the raw attribute string; it is not parsed into a bool.
    /// </summary>
    public string hasMouth;
	public AbilityConfigId abilityConfigId;
	public int numOfAbility;

	public GachaConfig() {
		nameLocale = new Dictionary<LocaleConfigId, string>();
	}

	public string name {
		get {
			// Falls back to English when there is no player yet or no name for the player's
			// locale; if English is missing too, the lookup throws KeyNotFoundException.
			if (GameState.instance.me != null && nameLocale.ContainsKey(GameState.instance.me.localeConfigId)) {
				return nameLocale[GameState.instance.me.localeConfigId];
			}
			return nameLocale[LocaleConfigId.English];
		}
	}
	
	public string getAbilityDescription() {
		string abilityDescription = string.Empty;
		// The bomb and wild card kinds share SPAWN_DESCRIPTION, filled with the count and then the
		// localized piece name. Move and BonusCoin use their own formats with the count only, and
		// None gives "-".
		switch (abilityConfigId) {
			case AbilityConfigId.AreaBomb:
			abilityDescription = string.Format(Language.Get("SPAWN_DESCRIPTION"), numOfAbility, Language.Get("AREA_BOMB"));
				break;
			case AbilityConfigId.BonusCoin:
				abilityDescription = string.Format(Language.Get("BONUS_COIN"), numOfAbility);
				break;
			case AbilityConfigId.ColorBomb:
				abilityDescription = string.Format(Language.Get("SPAWN_DESCRIPTION"), numOfAbility, Language.Get("COLOR_BOMB"));
				break;
			case AbilityConfigId.HorBomb:
				abilityDescription = string.Format(Language.Get("SPAWN_DESCRIPTION"), numOfAbility, Language.Get("CROSS_BOMB"));
				break;
			case AbilityConfigId.Move:
				abilityDescription = string.Format(Language.Get("ADD_MOVES_COUNT"), numOfAbility);
				break;
			case AbilityConfigId.VerBomb:
				abilityDescription = string.Format(Language.Get("SPAWN_DESCRIPTION"), numOfAbility, Language.Get("VERTICAL_BOMB"));
				break;
			case AbilityConfigId.WildCard:
				abilityDescription = string.Format(Language.Get("SPAWN_DESCRIPTION"), numOfAbility, Language.Get("WILD_CARD"));
				break;
			default:
				abilityDescription = "-";
				break;
		}
		return abilityDescription;
	}
}
