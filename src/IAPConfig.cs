/*
 * Holds one purchasable diamond pack: store product id, diamonds granted and USD price; the
 * constructor does not set fbUrl.
 */
using UnityEngine.UI;

public class IAPConfig {
	public string itemId;
	public int diamondValue;
	public decimal usdPrice;
	public string fbUrl;
	
	public IAPConfig(string itemId, int diamondValue, decimal usdPrice) {
		this.itemId = itemId;
		this.diamondValue = diamondValue;
		this.usdPrice = usdPrice;
	}
}
