/*
 * One tile in the gacha grid: it remembers its config id, shows the config's sprite and a single
 * star badge for its rarity, and mirrors the player's level for that config. GachaMenu calls init
 * once per panel and updatePanel after unlocks; a click passes the id to selectGacha.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaPanel : MonoBehaviour {

	public string gachaConfigId;

	public RawImage gachaPanel;
	public Image gachaImage;
	public Text levelText;
	
	public GameObject oneStar;
	public GameObject twoStar;
	public GameObject threeStar;
	public GameObject fourStar;
	public GameObject fiveStar;

	public void init(GachaConfig gachaConfig) {
		this.gachaConfigId = gachaConfig.id;
		this.gachaImage.sprite = Resources.Load<Sprite>(gachaConfig.textureFileName);

		this.oneStar.gameObject.SetActive(false);
		this.twoStar.gameObject.SetActive(false);
		this.threeStar.gameObject.SetActive(false);
		this.fourStar.gameObject.SetActive(false);
		this.fiveStar.gameObject.SetActive(false);
		// Only the badge matching a rarity of 1 to 5 is shown; any other rarity leaves all five
		// hidden.
		switch(gachaConfig.rarity) {
		case 1:
			this.oneStar.gameObject.SetActive(true);
			break;
		case 2:
			this.twoStar.gameObject.SetActive(true);
			break;
		case 3:
			this.threeStar.gameObject.SetActive(true);
			break;
		case 4:
			this.fourStar.gameObject.SetActive(true);
			break;
		case 5:
			this.fiveStar.gameObject.SetActive(true);
			break;
		}

		this.updatePanel();
	}	

	public void updatePanel() {
		// Returns early while no player data is loaded, leaving the tile unchanged.
		if (GameState.instance.me == null)
			return;
		
		int level = GameState.instance.me.getGachaLevel(this.gachaConfigId);
		// Level 0 means locked, so the sprite is tinted black and the level number is hidden.
		if (level > 0) {
			this.gachaImage.color = Color.white;
			this.levelText.gameObject.SetActive(true);
			this.levelText.text = level.ToString();
		}
		else {
			this.gachaImage.color = Color.black;
			this.levelText.gameObject.SetActive(false);
		}
	}

	public void onPanelClicked() {
		MenuManager.instance.gachaMenu.selectGacha(this.gachaConfigId);
	}
}
