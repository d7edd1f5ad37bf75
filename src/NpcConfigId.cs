/// <summary>
/// Ten NPC ids starting at 1; sortRanking uses their enum names as ranking ids.
/// </summary>
public enum NpcConfigId
{
	Npc1 = 1,
	Npc2,
	Npc3,
	Npc4,
	Npc5,
	Npc6,
	Npc7,
	Npc8,
	Npc9,
	Npc10
};
