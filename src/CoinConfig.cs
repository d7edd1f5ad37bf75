/// <summary>
/// A coin pack's diamond price and coin amount; name formats the amount and appends the localized
/// COINS word.
/// </summary>
public class CoinConfig {
	public int diamondCost;
	public int zenyValue;
	
	public CoinConfig(int diamondCost, int zenyValue) {
		this.diamondCost = diamondCost;
		this.zenyValue = zenyValue;
	}

	public string name {
		get {
			return GameUtil.formatInteger(zenyValue) + " " + Language.Get("COINS");
		}
	}
}
