/*
 * Lists the games from Calbevia.Instance.gameList and builds the rows once, on the first Display:
 * the first game uses the panelGameItem template itself and each further game a copy under panel.
 * UpdateLocale rewrites each row's name and genre from the locale keys found in
 * Calbevia.Instance.games under that row's gameId.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PnlMainGames : MonoBehaviour {

	public bool isInit = false;
	public GameObject scroll;
	public GameObject panel;
	public RawImage gameImgBanner;

	public GameObject panelGameItem;

	private List<GnGameItem> gamesItemList = new List<GnGameItem>();

	void Init() {
		int itemCount = 0;

		for (int i = 0; i < Calbevia.Instance.gameList.Count; i++){
			GnGame gnGame = Calbevia.Instance.gameList[i];
			GnGameItem gnGameItem;

			if (itemCount == 0) { 
				// The template is reached through the singleton's pnlMain.pnlMainGames, not
				// through this instance's own field.
				gnGameItem = Calbevia.Instance.pnlMain.pnlMainGames.panelGameItem.GetComponent<GnGameItem>();
			}
			else {
				GameObject newPnlItem = Instantiate(Calbevia.Instance.pnlMain.pnlMainGames.panelGameItem); 
				newPnlItem.transform.SetParent(panel.transform);
				newPnlItem.transform.localScale = new Vector3(1, 1, 1);
				gnGameItem = newPnlItem.GetComponent<GnGameItem>();
			}

			gnGameItem.Init(gnGame);
			gamesItemList.Add(gnGameItem);
			itemCount++;

		}

		isInit = true;
	}

	public void Display() {
		scroll.SetActive(true);

		if (!isInit) {
			Init();
		}
	}

	public void Hide() {
		scroll.SetActive(false);
	}

	public void UpdateLocale() {
		foreach (GnGameItem gmItem in gamesItemList) {
			gmItem.txtName.text = GnLanguage.Get(Calbevia.Instance.games[gmItem.gameId].nameLocaleKey);
			gmItem.txtGenre.text = GnLanguage.Get(Calbevia.Instance.games[gmItem.gameId].genreLocaleKey);
			gmItem.UpdateLocale();
		}
	}

}
