/*
 * Fills a static table of five diamond packs when this component wakes, each with a store product
 * id, a diamond count and a USD price. GetIAPConfigId maps a store product id back to its key by a
 * linear search and returns IAPConfigId.Empty when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPCollection : MonoBehaviour {
	public static Dictionary<IAPConfigId, IAPConfig> iapConfigs;
	
	void Awake() {
		iapConfigs = new Dictionary<IAPConfigId, IAPConfig>();
		iapConfigs.Add(IAPConfigId.Diamond100, new IAPConfig("com.calbevia.sushi.diamond.100", 100, 0.99m));
		iapConfigs.Add(IAPConfigId.Diamond350, new IAPConfig("com.calbevia.sushi.diamond.350", 350, 2.99m));
		iapConfigs.Add(IAPConfigId.Diamond650, new IAPConfig("com.calbevia.sushi.diamond.650", 650, 4.99m));
		iapConfigs.Add(IAPConfigId.Diamond1500, new IAPConfig("com.calbevia.sushi.diamond.1500", 1500, 9.99m));
		iapConfigs.Add(IAPConfigId.Diamond10000, new IAPConfig("com.calbevia.sushi.diamond.10000", 10000, 49.99m));
		
	}
	
	public static IAPConfigId GetIAPConfigId(string itemId) {
		IAPConfigId iapConfigId = IAPConfigId.Empty;
		foreach (KeyValuePair<IAPConfigId, IAPConfig> entry in iapConfigs) {
			// The product ids above are all different, so the first match is the only one.
			if (entry.Value.itemId == itemId) {
				iapConfigId = entry.Key;
				break;
			}
		}
		return iapConfigId;
	}
}
