/*
 * Fills a static table of ten ranking NPCs when this component wakes, each with a name key, a
 * sprite path and a starting score. The sprites cycle npc1, npc2, npc3 down the list, and the
 * starting scores fall from 12500 for Npc1 to 2000 for Npc10.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcCollection : MonoBehaviour {
	/// <summary>
	/// Keyed by NpcConfigId and null until this Awake has run.
	/// </summary>
	public static Dictionary<NpcConfigId, NpcConfig> npcConfigs;
	
	void Awake() {
		npcConfigs = new Dictionary<NpcConfigId, NpcConfig>();
		npcConfigs.Add(NpcConfigId.Npc1, new NpcConfig("SAMURAI_SUSHI", "RankingNpcs/sushi_npc1", 12500));
		npcConfigs.Add(NpcConfigId.Npc2, new NpcConfig("RICE_AND_ROLL", "RankingNpcs/sushi_npc2", 10000));
		npcConfigs.Add(NpcConfigId.Npc3, new NpcConfig("BEST_FISHES", "RankingNpcs/sushi_npc3", 9000));
		npcConfigs.Add(NpcConfigId.Npc4, new NpcConfig("WHASSABI", "RankingNpcs/sushi_npc1", 8000));
		npcConfigs.Add(NpcConfigId.Npc5, new NpcConfig("RICE_RICE_BABAY", "RankingNpcs/sushi_npc2", 6500));
		npcConfigs.Add(NpcConfigId.Npc6, new NpcConfig("SUSHI_SHOWDOWN", "RankingNpcs/sushi_npc3", 5000));
		npcConfigs.Add(NpcConfigId.Npc7, new NpcConfig("ANY_FIN_IS_POSSIBLE", "RankingNpcs/sushi_npc1", 4000));
		npcConfigs.Add(NpcConfigId.Npc8, new NpcConfig("MAKI_RONI", "RankingNpcs/sushi_npc2", 3000));
		npcConfigs.Add(NpcConfigId.Npc9, new NpcConfig("SEAWEED_SAMY", "RankingNpcs/sushi_npc3", 2500));
		npcConfigs.Add(NpcConfigId.Npc10, new NpcConfig("RICE_GUYS", "RankingNpcs/sushi_npc1", 2000));
	}
}
