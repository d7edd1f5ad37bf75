/*
 * Runs the shop tab. The first Display makes one row per entry of
 * Calbevia.Instance.thisGame.purchases, reusing the panelShopItem template for the first, and
 * later Displays only refresh the rows. Buying starts with AskConfirmPurchaseItem, which checks
 * the local balance and opens the confirmation message. PurchaseItem then posts the item key to
 * me/purchase, and purchaseItemRes applies the cost locally and updates the header.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;

public class PnlMainShop : MonoBehaviour {
	private bool isInit = false;
	public GameObject scroll;
	public GameObject panel;
	public RawImage shopImgBanner;
	public Text txtItem;
	public Text txtCost;

	public GameObject panelShopItem;

	private List<GnShopItem> shopItemList = new List<GnShopItem>();

	public void Display() {
		scroll.SetActive(true);

		if (isInit) {
			for (int i = 0; i < shopItemList.Count; i++) {
				GnShopItem shopItem = shopItemList[i];
				shopItem.RefreshUI();
			}
		} else {
			int itemCount = 0;

			for (int i = 0; i < Calbevia.Instance.thisGame.purchases.Count; i++) {
				GnPurchase purchase = Calbevia.Instance.thisGame.purchases[i];
				GnShopItem shopItem;

				if (itemCount == 0) { 
					shopItem = panelShopItem.GetComponent<GnShopItem>();
				}
				else {
					GameObject newPnlItem = Instantiate(panelShopItem); 
					newPnlItem.transform.SetParent(panel.transform);
					newPnlItem.transform.localScale = new Vector3(1, 1, 1);
					shopItem = newPnlItem.GetComponent<GnShopItem>();
				}         

				// The buy label is set only here; UpdateLocale relabels through each item.
				shopItem.txtBtnBuy.text = GnLanguage.Get("BUY");         

				shopItemList.Add(shopItem);
				shopItem.purchase = purchase;
				shopItem.RefreshUI();

				itemCount++;
			}
			
			isInit = true;
		}
	}

	public void Hide() {
		scroll.SetActive(false);		
	}

	public void AskConfirmPurchaseItem(GnPurchase purchase) {
		// A nonzero gcoin cost is checked against gcoins; otherwise the gcash cost is checked
		// against gcashRemain. An equal balance passes, so 100 gcoins buys a 100-gcoin item.
		if (purchase.costGcoin != 0) {
			if (Calbevia.Instance.user.gcoin < purchase.costGcoin) {
				Calbevia.Instance.pnlMessage.DisplayErrorMessage(GnLanguage.Get("INSUFFICIENT_GCOINS")); 
				return;
			}
		}
		else {
			if (Calbevia.Instance.user.gcashRemain < purchase.costGcash) {
				Calbevia.Instance.pnlMessage.DisplayErrorMessage(GnLanguage.Get("INSUFFICIENT_GCASH")); 
				return;
			}
		}

		Calbevia.Instance.pnlMessage.DisplayConfirmPurchaseItem(purchase);
	}

	public void PurchaseItem(GnPurchase purchase) {
		Calbevia.Instance.pnlLoading.ShowPanel(true);

		WWWForm form = new WWWForm(); 
		form.AddField( "token", Calbevia.Instance.token );
		// Only the token and item key are sent; the price is not part of the request.
		form.AddField( "key", purchase.itemKey );

		Calbevia.Instance.CreatePost ("me/purchase", form).Subscribe(
			x => purchaseItemRes(purchase, x),
			ex => Calbevia.Instance.ErrorResponse(ex, "Error Purchase Item"));
	}

	private void purchaseItemRes(GnPurchase purchase, string res) {
		Calbevia.Instance.pnlLoading.ShowPanel(false);

		string errMsg = Calbevia.Instance.HasError(res);
		if (errMsg != null) {
			Calbevia.Instance.pnlMessage.DisplayErrorMessage(errMsg);
			return;
		}

		// The cost is deducted locally only after the server reports no error, with gcoin checked
		// first: a costGcoin of 100 on a balance of 250 leaves 150.
		if (purchase.costGcoin > 0) {
			Calbevia.Instance.user.gcoin -= purchase.costGcoin;
		}
		else if (purchase.costGcash > 0) {
			Calbevia.Instance.user.gcashRemain -= purchase.costGcash;
		}

		Calbevia.Instance.pnlMessage.DisplayReceiveItemMessage(purchase);
		// Runs after the deduction so the header shows the new balance.
		Calbevia.Instance.pnlMain.RefreshUserUI();

		if (Calbevia.Instance.OnPurchaseFunc != null) {
			Calbevia.Instance.OnPurchaseFunc(purchase.receiveAmt, purchase.receiveUnit);
		}

	}

	public void UpdateLocale() {
		txtItem.text = GnLanguage.Get("ITEM");
		txtCost.text = GnLanguage.Get("COST");
		foreach (GnShopItem shopItem in shopItemList) {
			shopItem.UpdateLocale();
		}
	}

}
