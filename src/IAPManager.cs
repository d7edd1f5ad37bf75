using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class IAPManager : MonoBehaviour
{
	public delegate void OnUnibillReadyCB();
	public delegate void OnBought(string itemId);

	public OnUnibillReadyCB onUnibillReadyCBFunc;
	public OnBought onBoughtFunc;

	// Singleton

	private static IAPManager _instance;

	void Awake ()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad (this);
		}
	}

	public void init()
	{
		if (!Unibiller.Initialised) {
			UnityEngine.Object unibillAsset = Resources.Load("unibillInventory.json");
			if (unibillAsset == null) {
				Debug.LogError("You must define your purchasable inventory within the inventory editor!");
				gameObject.SetActive(false);
				return;
			}
			
			// Hook up to the Unibill events.
			Unibiller.onBillerReady += onUnibillReady;
			Unibiller.onPurchaseCompleteEvent += onUnibillPurchased;

			// Kick off the initialisation process
			Unibiller.Initialise(null);
		}
		else
		{
			if(onUnibillReadyCBFunc != null)
			{
				onUnibillReadyCBFunc();
			}
		}
	}

	public static IAPManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<IAPManager>();
				if(_instance != null)
				{
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	public void buyItem(IAPConfig iapConfig)
	{
		Unibiller.initiatePurchase(iapConfig.itemId, string.Empty);
	}

	public bool hasMadePurchase()
	{
		foreach(KeyValuePair<IAPConfigId, IAPConfig> pair in IAPCollection.iapConfigs)
		{
			if(Unibiller.GetPurchaseCount(pair.Value.itemId) > 0)
			{
				return true;
			}
		}

		return false;
	}

	private void onUnibillReady(UnibillState state)
	{
		if(onUnibillReadyCBFunc != null)
		{
			onUnibillReadyCBFunc();
		}
	}

	// Everything that needs to happen is fired from this callback
	private void onUnibillPurchased(Unibill.PurchaseEvent e) {
		
		// Save transaction once receive Android receipt
		IAPConfigId iapConfigId = IAPCollection.GetIAPConfigId(e.PurchasedItem.Id);
		IAPConfig iapConfig = IAPCollection.iapConfigs[iapConfigId];
		
		Debug.Log("received: " + iapConfig.diamondValue);

		JSONNode receiptContent = JSON.Parse(e.Receipt);
		
		/* Save transaction */
		if(receiptContent["json"] != null && GameState.instance.me.calbeviaAccessToken != null)
		{
			JSONNode pObjResponseData = JSON.Parse((string)receiptContent["json"]);
			string orderId = (string) pObjResponseData["orderId"];
			string packageName = (string) pObjResponseData["packageName"];
			string productId = e.PurchasedItem.Id;
			string purchaseState = (string) pObjResponseData["purchaseState"];
			string purchaseTime = (string) pObjResponseData["purchaseTime"];
			string purchaseToken = (string) pObjResponseData["purchaseToken"];
		
			SA_Singleton<AndroidGoogleAnalytics>.instance.CreateTransaction(orderId, "Google App Store", 
			                         (float)iapConfig.usdPrice, 0f, 0f, "USD");
				
			SA_Singleton<AndroidGoogleAnalytics>.instance.CreateItem(orderId, e.PurchasedItem.name,
			                         e.PurchasedItem.Id, "Diamonds", (float)iapConfig.usdPrice, 1, "USD");
				
			this.saveTransaction(orderId, packageName, productId, purchaseState, purchaseTime, purchaseToken);
		}

		if(!GameState.instance.me.hasMadePurchase)
		{
			GameState.instance.me.setHasMadePurchase(true);
			GameState.instance.saveDataToServer(0, true);
		}

		if(onBoughtFunc != null)
		{
			onBoughtFunc(e.PurchasedItem.Id);
		}
	}

	public void saveTransaction(string orderId, string packageName, string productId, string purchaseState, string purchaseTime, string purchaseToken)
	{
		if(GameState.instance.me.calbeviaAccessToken == null || GameState.instance.me.calbeviaAccessToken == string.Empty)
		{
			return;
		}

		WWWForm form = new WWWForm();
		form.AddField("save_id", GameState.instance.me.serverSaveId);
		if(GameState.instance.me.calbeviaAccessToken != null && GameState.instance.me.calbeviaAccessToken != string.Empty)
		{
			form.AddField("token", GameState.instance.me.calbeviaAccessToken);
		}
		form.AddField("OrderId", orderId);
		form.AddField("PackageName", packageName);
		form.AddField("ProductId", productId);
		form.AddField("PurchaseStatus", purchaseState);
		form.AddField("PurchaseTime", purchaseTime);
		form.AddField("PurchaseToken", purchaseToken);

		NetworkManager.callServerPost ("transaction", form, new NetworkRes (this.SaveTransactionCB), null);

		IAPConfigId iapConfigId = IAPCollection.GetIAPConfigId(productId);
		IAPConfig iapConfig = IAPCollection.iapConfigs[iapConfigId];
	}

	private void SaveTransactionCB(string res)
	{
		JSONNode data = JSON.Parse (res);
		string errorStr = NetworkManager.checkError (data);
		if (errorStr != null) 
		{
			Debug.Log(errorStr);
		}
	}
}
