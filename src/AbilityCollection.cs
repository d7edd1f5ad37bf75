/*
 * Builds a static lookup from each ability id to its config when this component wakes: a texture
 * name, a name key, a description key and a diamond cost. Other code reads the static dictionary
 * directly, so it is null until this Awake has run, and a second instance would replace it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityCollection : MonoBehaviour {
	public static Dictionary<AbilityConfigId, AbilityConfig> abilityConfigs;

	void Awake() {
		abilityConfigs = new Dictionary<AbilityConfigId, AbilityConfig>();
		abilityConfigs.Add(AbilityConfigId.Move, new AbilityConfig("extramove", "EXTRAMOVEDESCRIPTION", "EXTRAMOVEDESCRIPTION", 100));
		abilityConfigs.Add(AbilityConfigId.BonusCoin, new AbilityConfig("DetailCoin", "BONUSCOINDESCRIPTION", "BONUSCOINDESCRIPTION", 0));
		abilityConfigs.Add(AbilityConfigId.VerBomb, new AbilityConfig("verBomb", "VERTICAL_BOMB", "VERBOMBDESCRIPTION", 25));
		abilityConfigs.Add(AbilityConfigId.HorBomb, new AbilityConfig("horBomb", "CROSS_BOMB", "HORBOMBDESCRIPTION", 50));
		abilityConfigs.Add(AbilityConfigId.ColorBomb, new AbilityConfig("ColorBomb", "COLOR_BOMB", "COLORBOMBDESCRIPTION", 50));
		abilityConfigs.Add(AbilityConfigId.AreaBomb, new AbilityConfig("AreaBomb", "AREA_BOMB", "AREABOMBDESCRIPTION", 75));
		abilityConfigs.Add(AbilityConfigId.WildCard, new AbilityConfig("WildCard", "WILD_CARD", "WILDCARDDESCRIPTION", 25));
		// The texture name "None" makes AbilityConfig leave textureFileName null, and both text
		// keys are empty.
		abilityConfigs.Add(AbilityConfigId.None, new AbilityConfig("None", string.Empty, string.Empty, 0));
	}
}
