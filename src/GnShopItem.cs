/*
 * Shows one shop purchase and passes buy clicks to the confirmation step of the main shop panel.
 * That step receives the GnPurchase assigned to this row.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class GnShopItem : MonoBehaviour {

	public RawImage icon;
	public Text txtName;
	public Text txtDescription;
	public Image iconCost;
	public Text txtCost;
	public Button btnBuy;
	public Text txtBtnBuy;

	public GnPurchase purchase;

	void Awake ()
	{
	}

	public void ClickBuy()
	{
		if(purchase != null && Calbevia.Instance != null)
		{
			Calbevia.Instance.pnlMain.pnlMainShop.AskConfirmPurchaseItem(purchase);
		}
	}

	public void RefreshUI()
	{
		if(purchase == null)
		{
			return;
		}

		txtName.text = GnLanguage.Get(purchase.nameLocaleKey);
		txtDescription.text = GnLanguage.Get(purchase.descriptionLocaleKey);

		// The blank texture is shown first, and GetTexture then fills in the icon from
		// purchase.iconUrl.
		icon.texture = Calbevia.Instance.blankTexture;
		Calbevia.Instance.GetTexture(icon, purchase.iconUrl);

		btnBuy.gameObject.SetActive(true);

		// costGcoin takes precedence, and costGcash is shown only when costGcoin is not positive.
		// For example, costGcoin 0 and costGcash 1500 give the cash icon and "1,500" in a culture
		// that groups digits with commas.
		if(purchase.costGcoin != 0 && purchase.costGcoin > 0)
		{
			if(Calbevia.Instance.iconGcoin != null)
			{
				iconCost.sprite = Calbevia.Instance.iconGcoin;
			}

			txtCost.text = purchase.costGcoin.ToString("N0");
		}
		else if(purchase.costGcash != 0 && purchase.costGcash > 0)
		{
			if(Calbevia.Instance.iconGcash != null)
			{
				iconCost.sprite = Calbevia.Instance.iconGcash;
			}

			txtCost.text = purchase.costGcash.ToString("N0");
		}
		else
		{
			btnBuy.gameObject.SetActive(false);
		}

		this.UpdateLocale();
	}

	public void UpdateLocale()
	{
		txtBtnBuy.text = GnLanguage.Get("BUY");
	}
}
