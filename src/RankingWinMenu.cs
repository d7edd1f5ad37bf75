/// <summary>
/// Declares no members of its own, so it acts as a plain Menu.
/// </summary>
public class RankingWinMenu : Menu {}
