/*
 * Loads gacha characters from the gachaxml resource when this component wakes, one GachaConfig per
 * child of the document's first node. It indexes them three ways: by id, in file order, and in
 * five lists by rarity. getLife and getBill derive level-scaled stats from a config's base values.
 * The class also declares weighted chance constants for coin and diamond draws.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

public class GachaCollection : MonoBehaviour {
    
	// chance list for gacha ordered by rarity
	public const int COIN_GACHA_ONE_CHANCE = 200;
	public const int COIN_GACHA_TWO_CHANCE = 50;
	public const int COIN_GACHA_THREE_CHANCE = 13;
	public const int COIN_GACHA_FOUR_CHANCE = 3;
	public const int COIN_GACHA_FIVE_CHANCE = 1;
	public const int COIN_GACHA_TOTAL = 200;
    
	public const int DIAMOND_GACHA_ONE_CHANCE = 0;
	public const int DIAMOND_GACHA_TWO_CHANCE = 200;
	public const int DIAMOND_GACHA_THREE_CHANCE = 180;
	public const int DIAMOND_GACHA_FOUR_CHANCE = 70;
	public const int DIAMOND_GACHA_FIVE_CHANCE = 20;
	public const int DIAMOND_GACHA_TOTAL = 200;

	public static int[] GACHA_MAX_LEVEL = {30, 30, 30, 30, 30};

	public static Dictionary<string, GachaConfig> gachaConfigs;
	public static List<string> gachaConfigIds;
	/// <summary>
	/// Index r holds the ids of rarity r+1; a Rarity attribute outside 1 to 5 makes the indexing
	/// throw ArgumentOutOfRangeException.
	/// </summary>
	public static List<List<string>> rarityGachaConfigIds;

	void Awake() {
		gachaConfigs = new Dictionary<string, GachaConfig>();
		gachaConfigIds = new List<string>();
		rarityGachaConfigIds = new List<List<string>> {
			new List<string>(),
			new List<string>(),
			new List<string>(),
			new List<string>(),
			new List<string>()
		};
		
		TextAsset textAsset = (TextAsset) Resources.Load("gachaxml", typeof(TextAsset));
		XmlDocument document = new XmlDocument();
		document.LoadXml(textAsset.text);
		// The file must open with the container element itself, since an XML declaration before it
		// would be FirstChild and has no child nodes.
		XmlNode root = document.FirstChild;
		foreach (XmlNode node in root.ChildNodes) {
			GachaConfig gachaConfig = new GachaConfig();
			// Every child node needs each attribute read below; a missing one returns null from
			// Attributes and throws NullReferenceException.
			gachaConfig.id = node.Attributes["ID"].Value;
			gachaConfig.nameLocale[LocaleConfigId.English] = node.Attributes["DisplayName"].Value;
			gachaConfig.nameLocale[LocaleConfigId.ChineseSimplified] = node.Attributes["DisplayNameCN"].Value;
			gachaConfig.nameLocale[LocaleConfigId.ChineseTraditional] = node.Attributes["DisplayNameTW"].Value;
			gachaConfig.nameLocale[LocaleConfigId.Japanese] = node.Attributes["DisplayNameJA"].Value;
			gachaConfig.nameLocale[LocaleConfigId.Spanish] = node.Attributes["DisplayNameSP"].Value;
			gachaConfig.nameLocale[LocaleConfigId.Indonesian] = node.Attributes["DisplayNameIN"].Value;
			gachaConfig.nameLocale[LocaleConfigId.Korean] = node.Attributes["DisplayNameKO"].Value;
			gachaConfig.nameLocale[LocaleConfigId.Thai] = node.Attributes["DisplayNameTH"].Value;
			// MaxLife is parsed with the invariant culture, so "1.5" reads the same in any locale;
			// the int parses below use the current culture.
			gachaConfig.baseLife = float.Parse(node.Attributes["MaxLife"].Value, CultureInfo.InvariantCulture);
			gachaConfig.baseBill = int.Parse(node.Attributes["PointValue"].Value);
			gachaConfig.textureFileName = "gacha_original/" + node.Attributes["TextureFile"].Value;
			gachaConfig.rarity = int.Parse(node.Attributes["Rarity"].Value);
			gachaConfig.hasMouth = node.Attributes["HasMouth"].Value;
			// Any Ability value not listed, including an empty one, maps to None.
			switch (node.Attributes["Ability"].Value) {
			case "Move":
				gachaConfig.abilityConfigId = AbilityConfigId.Move;
				break;
			case "BonusCoin":
				gachaConfig.abilityConfigId = AbilityConfigId.BonusCoin;
				break;
			case "VerBomb":
				gachaConfig.abilityConfigId = AbilityConfigId.VerBomb;
				break;
			case "HorBomb":
				gachaConfig.abilityConfigId = AbilityConfigId.HorBomb;
				break;
			case "WildCard":
				gachaConfig.abilityConfigId = AbilityConfigId.WildCard;
				break;
			case "ColorBomb":
				gachaConfig.abilityConfigId = AbilityConfigId.ColorBomb;
				break;
			case "AreaBomb":
				gachaConfig.abilityConfigId = AbilityConfigId.AreaBomb;
				break;
			default:
				gachaConfig.abilityConfigId = AbilityConfigId.None;
				break;
			}
			gachaConfig.numOfAbility = int.Parse(node.Attributes["AbilityNum"].Value);
			// A repeated ID makes Add throw ArgumentException, which ends the load at that node.
			gachaConfigs.Add(gachaConfig.id, gachaConfig);
			gachaConfigIds.Add(gachaConfig.id);
			rarityGachaConfigIds[gachaConfig.rarity - 1].Add(gachaConfig.id);
			
		}
	}

	public static float getLife(GachaConfig gachaConfig, int level) {
		// Adds APPETITE_INCREMENT_PER_LEVEL per level, then truncates toward zero; with baseLife
		// 10.5, an increment of 2 and level 3 the sum is 16.5, returned as 16.
		return (int) (gachaConfig.baseLife + (GameState.APPETITE_INCREMENT_PER_LEVEL * level));
	}
	
	public static int getBill(GachaConfig gachaConfig, int level) {
		// The bill rises by rarity+1 per level; baseBill 100, rarity 3 and level 5 give 100 + 4 ×
		// 5 = 120.
		return gachaConfig.baseBill + (gachaConfig.rarity + 1) * level;
	}
}
