/*
 * Fills a static table of three coin packs priced in diamonds when this component wakes; for
 * example, Coin125 costs 200 diamonds for 125000 coins.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinCollection : MonoBehaviour {
	public static Dictionary<CoinConfigId, CoinConfig> coinConfigs;
	
	void Awake() {
		coinConfigs = new Dictionary<CoinConfigId, CoinConfig>();
		coinConfigs.Add(CoinConfigId.Coin50, new CoinConfig(100, 50000));
		coinConfigs.Add(CoinConfigId.Coin125, new CoinConfig(200, 125000));
		coinConfigs.Add(CoinConfigId.Coin250, new CoinConfig(300, 250000));
	}
}
