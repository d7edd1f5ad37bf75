/// <summary>
/// In-app purchase ids: diamond packs numbered 1 to 5, and Empty as -1.
/// </summary>
public enum IAPConfigId
{
	Empty = -1,

	Diamond100 = 1,
	Diamond350 = 2,
	Diamond650 = 3,
	Diamond1500 = 4,
	Diamond10000 = 5,
};
