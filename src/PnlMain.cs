/*
 * Runs the main menu screen: it shows the player's name, level, XP progress and gcoin and gcash
 * balances read from Calbevia.Instance, and switches between six sub-panels. Each Display method
 * shows one sub-panel, hides the other five and sets the "Selected" flag on every cached nav
 * Animator, so only the chosen button is highlighted. Init has to run before the Display methods
 * for those highlights to play, because Init is what caches the Animators. UpdateLocale relabels
 * the nav and header texts and then passes the call on to every sub-panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlMain : MonoBehaviour {

	public Text lblName;
	public Text lblXp;
	public Text lblLvl;
	public Slider sliderXp;
	public Text lblGcoin;
	public Text lblGcoinCountdown;
	public Text lblGcash;
	public Text lblTitleGcoin;
	public Text lblTitleGcash;

	public Button btnGames;
	public Button btnFreeGCoins;
	public Button btnShop;
	public Button btnPromoCode;
	public Button btnOffers;
	public Button btnHelp;
	public Text lblGames;
	public Text lblFreeGcoins;
	public Text lblShop;
	public Text lblPromoCode;
	public Text lblOffers;
	public Text lblHelp;
	public RawImage offersCountBg;
	public Text lblOffersCount;
	public RawImage freeGcoinsCountBg;
	public Text lblFreeGcoinsCount;

	public PnlMainGames pnlMainGames;
	public PnlMainFreeGcoins pnlMainFreeGcoins;
	public PnlMainShop pnlMainShop;
	public PnlMainPromoCode pnlMainPromoCode;
	public PnlMainOffers pnlMainOffers;
	public PnlMainHelp pnlMainHelp;

	/// <summary>
	/// Filled by Init from the nav buttons. A field stays null when its button is unassigned or has
	/// no Animator, and the Display methods then skip it.
	/// </summary>
	private Animator animNavGames;
	private Animator animNavFreeGcoins;
	private Animator animNavShop;
	private Animator animNavPromoCode;
	private Animator animNavOffers;
	private Animator animNavHelp;

	public Button btnBack;
	public Text txtBtnBack;

	/// <summary>
	/// Only caches components, so calling it again simply re-reads them from the buttons.
	/// </summary>
	public void Init() {
		if (btnGames != null) {
			animNavGames = btnGames.GetComponent<Animator>();
		}
		if (btnFreeGCoins != null) {
			animNavFreeGcoins = btnFreeGCoins.GetComponent<Animator>();
		}
		if (btnShop != null) {
			animNavShop = btnShop.GetComponent<Animator>();
		}
		if (btnPromoCode != null) {
			animNavPromoCode = btnPromoCode.GetComponent<Animator>();
		}
		if (btnOffers != null) {
			animNavOffers = btnOffers.GetComponent<Animator>();
		}
		if (btnHelp != null) {
			animNavHelp = btnHelp.GetComponent<Animator>();
		}
	}

	/// <summary>
	/// Reads everything from Calbevia.Instance.user and xpTable, so call it after those change, as
	/// the shop does after a purchase.
	/// </summary>
	public void RefreshUserUI() {
		// XP is shown relative to the current level's band: earned XP minus the level's baseXp,
		// out of the level's xp minus baseXp. Example: xp 1500, baseXp 1000 and level xp 2000 give
		// 500 of 1000, a label of 500/1,000 and a slider at 0.5.
		int currentXp = Calbevia.Instance.user.xp - Calbevia.Instance.xpTable[Calbevia.Instance.user.level].baseXp; 
		int maxXp = Calbevia.Instance.xpTable[Calbevia.Instance.user.level].xp - Calbevia.Instance.xpTable[Calbevia.Instance.user.level].baseXp; 
		lblName.text = Calbevia.Instance.user.name;
		// The shown level is clamped to at least 1, so a level of 0 displays as 1, while xpTable
		// above is still indexed by the raw level.
		lblLvl.text = string.Format(GnLanguage.Get("LEVEL"), System.Math.Max(1, Calbevia.Instance.user.level).ToString());
		lblXp.text = currentXp.ToString("N0") + "/" + maxXp.ToString("N0");
		lblGcoin.text = Calbevia.Instance.user.gcoin.ToString("N0");
		lblGcash.text = Calbevia.Instance.user.gcashRemain.ToString("N0");
		// Both casts matter: integer division would floor every partly filled bar to 0.
		sliderXp.value = (float)currentXp / (float)maxXp;
	}

	public void DisplayGames() {
		// Until the server data status is Loaded, a nav tap does nothing and leaves the current
		// panel and highlights as they were.
		if (Calbevia.Instance.loadServerDataStatus != GnLoadDataStatus.Loaded) {
			return;
		}

		// Exactly one sub-panel is displayed. The Games, Free GCoins, Shop and Offers panels build
		// their rows on their first Display.
		pnlMainGames.Display();
		pnlMainFreeGcoins.Hide();
		pnlMainShop.Hide();
		pnlMainPromoCode.Hide();
		pnlMainOffers.Hide();
		pnlMainHelp.Hide();

		// Each nav Animator gets a Selected bool, and only the chosen tab's is true; the order of
		// these calls does not matter.
		if (animNavGames != null) {
			animNavGames.SetBool("Selected", true);
		}
		if (animNavFreeGcoins != null) {
			animNavFreeGcoins.SetBool("Selected", false);
		}
		if (animNavShop != null) {
			animNavShop.SetBool("Selected", false);
		}
		if (animNavPromoCode != null) {
			animNavPromoCode.SetBool("Selected", false);
		}
		if (animNavOffers != null) {
			animNavOffers.SetBool("Selected", false);
		}
		if (animNavHelp != null) {
			animNavHelp.SetBool("Selected", false);
		}
	}

	public void DisplayFreeGcoins() {
		// Same guard and pattern as DisplayGames, with the Free GCoins tab shown and selected.
		if (Calbevia.Instance.loadServerDataStatus != GnLoadDataStatus.Loaded) {
			return;
		}

		pnlMainGames.Hide();
		pnlMainFreeGcoins.Display();
		pnlMainShop.Hide();
		pnlMainPromoCode.Hide();
		pnlMainOffers.Hide();
		pnlMainHelp.Hide();

		if (animNavGames != null) {
			animNavGames.SetBool("Selected", false);
		}
		if (animNavFreeGcoins != null) {
			animNavFreeGcoins.SetBool("Selected", true);
		}
		if (animNavShop != null) {
			animNavShop.SetBool("Selected", false);
		}
		if (animNavPromoCode != null) {
			animNavPromoCode.SetBool("Selected", false);
		}
		if (animNavOffers != null) {
			animNavOffers.SetBool("Selected", false);
		}
		if (animNavHelp != null) {
			animNavHelp.SetBool("Selected", false);
		}
	}

	public void DisplayShop() {
		// Same pattern, selecting the Shop tab.
		if (Calbevia.Instance.loadServerDataStatus != GnLoadDataStatus.Loaded) {
			return;
		}

		pnlMainGames.Hide();
		pnlMainFreeGcoins.Hide();
		pnlMainShop.Display();
		pnlMainPromoCode.Hide();
		pnlMainOffers.Hide();
		pnlMainHelp.Hide();

		if (animNavGames != null) {
			animNavGames.SetBool("Selected", false);
		}
		if (animNavFreeGcoins != null) {
			animNavFreeGcoins.SetBool("Selected", false);
		}
		if (animNavShop != null) {
			animNavShop.SetBool("Selected", true);
		}
		if (animNavPromoCode != null) {
			animNavPromoCode.SetBool("Selected", false);
		}
		if (animNavOffers != null) {
			animNavOffers.SetBool("Selected", false);
		}
		if (animNavHelp != null) {
			animNavHelp.SetBool("Selected", false);
		}
	}

	public void DisplayPromoCode() {
		// Same pattern, selecting the Promo Code tab; its Display also clears the code field.
		if (Calbevia.Instance.loadServerDataStatus != GnLoadDataStatus.Loaded) {
			return;
		}

		pnlMainGames.Hide();
		pnlMainFreeGcoins.Hide();
		pnlMainShop.Hide();
		pnlMainPromoCode.Display();
		pnlMainOffers.Hide();
		pnlMainHelp.Hide();

		if (animNavGames != null) {
			animNavGames.SetBool("Selected", false);
		}
		if (animNavFreeGcoins != null) {
			animNavFreeGcoins.SetBool("Selected", false);
		}
		if (animNavShop != null) {
			animNavShop.SetBool("Selected", false);
		}
		if (animNavPromoCode != null) {
			animNavPromoCode.SetBool("Selected", true);
		}
		if (animNavOffers != null) {
			animNavOffers.SetBool("Selected", false);
		}
		if (animNavHelp != null) {
			animNavHelp.SetBool("Selected", false);
		}
	}

	public void DisplayOffers() {
		// Same pattern, selecting the Offers tab.
		if (Calbevia.Instance.loadServerDataStatus != GnLoadDataStatus.Loaded) {
			return;
		}

		pnlMainGames.Hide();
		pnlMainFreeGcoins.Hide();
		pnlMainShop.Hide();
		pnlMainPromoCode.Hide();
		pnlMainOffers.Display();
		pnlMainHelp.Hide();

		if (animNavGames != null) {
			animNavGames.SetBool("Selected", false);
		}
		if (animNavFreeGcoins != null) {
			animNavFreeGcoins.SetBool("Selected", false);
		}
		if (animNavShop != null) {
			animNavShop.SetBool("Selected", false);
		}
		if (animNavPromoCode != null) {
			animNavPromoCode.SetBool("Selected", false);
		}
		if (animNavOffers != null) {
			animNavOffers.SetBool("Selected", true);
		}
		if (animNavHelp != null) {
			animNavHelp.SetBool("Selected", false);
		}
	}

	public void DisplayHelp() {
		// Same pattern, selecting the Help tab; its Display refills the email and clears the
		// message.
		if (Calbevia.Instance.loadServerDataStatus != GnLoadDataStatus.Loaded) {
			return;
		}

		pnlMainGames.Hide();
		pnlMainFreeGcoins.Hide();
		pnlMainShop.Hide();
		pnlMainPromoCode.Hide();
		pnlMainOffers.Hide();
		pnlMainHelp.Display();

		if (animNavGames != null) {
			animNavGames.SetBool("Selected", false);
		}
		if (animNavFreeGcoins != null) {
			animNavFreeGcoins.SetBool("Selected", false);
		}
		if (animNavShop != null) {
			animNavShop.SetBool("Selected", false);
		}
		if (animNavPromoCode != null) {
			animNavPromoCode.SetBool("Selected", false);
		}
		if (animNavOffers != null) {
			animNavOffers.SetBool("Selected", false);
		}
		if (animNavHelp != null) {
			animNavHelp.SetBool("Selected", true);
		}
	}

	/// <summary>
	/// Sets this panel's fixed labels from GnLanguage keys, then has each sub-panel relabel its own
	/// texts and rows.
	/// </summary>
	public void UpdateLocale() {	
		lblGames.text = GnLanguage.Get("MORE_GAMES");
		lblFreeGcoins.text = GnLanguage.Get("FREE_GCOINS");
		// The shop tab label uses the USE_COINS key.
		lblShop.text = GnLanguage.Get("USE_COINS");
		lblPromoCode.text = GnLanguage.Get("PROMO_CODE");
		lblOffers.text = GnLanguage.Get("OFFERS");
		lblHelp.text = GnLanguage.Get("HELP");

		txtBtnBack.text = GnLanguage.Get("BACK_TO_GAME");
		lblTitleGcoin.text = GnLanguage.Get("GCOINS");
		lblTitleGcash.text = GnLanguage.Get("GCASH");

		pnlMainGames.UpdateLocale();
		pnlMainFreeGcoins.UpdateLocale();
		pnlMainShop.UpdateLocale();
		pnlMainPromoCode.UpdateLocale();
		pnlMainOffers.UpdateLocale();
		pnlMainHelp.UpdateLocale();
	}
}
