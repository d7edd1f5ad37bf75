/*
 * Drives the chain counter popup. chainShow writes the game manager's current chain into both text
 * fields, plays the show animation and adds that number to the scene score. immediateHide resets
 * the animation and scales the popup to hideSize, and updateLocale swaps the title sprite for
 * Korean.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainPopUp : MonoBehaviour {

	public GameObject jsfGameManager;
	public GameObject chainSpawner;
	public Sprite normalChainSprite;
	public Sprite korChainSprite;

	private float showTimer ;
	[HideInInspector]
	public float showSize= 1f;
	[HideInInspector]
	public float showSpeed = 5f;
	public float showDuration;
	[HideInInspector]
	public float hideSize;
	[HideInInspector]
	public float hideSpeed = 1;

	// Use this for initialization
	void Start () {
		immediateHide();
	}

	public void init(){
		transform.Find("Content").GetComponent<Text>().text = "0";
		transform.Find("Plus/Content").GetComponent<Text>().text = "0";
		immediateHide();
	}
	void FixedUpdate(){
	}

	//mainly used by chain reset
	public void immediateHide(){
		GetComponent<Animator> ().Play ("ChainInit", 0, 0f);
		gameObject.transform.localScale = new Vector3 (1f * hideSize, 1f * hideSize, 1f * hideSize);
	}

	public void immediateShow(){
		gameObject.transform.localScale = new Vector3 (1f * showSize, 1f * showSize, 1f * showSize);
	}

	public void chainShow(){

		// While the game is paused, nothing is shown and no score is added.
		if(!jsfGameManager.GetComponent<JSFGameManager>().isPauseGame){
			GetComponent<Animator> ().Play ("ComboBox 1", 0, 0f);
			transform.Find("Content").GetComponent<Text>().text = jsfGameManager.GetComponent<JSFGameManager>().currentChain.ToString();
			transform.Find("Plus/Content").GetComponent<Text>().text =jsfGameManager.GetComponent<JSFGameManager>().currentChain.ToString();
			chainBoxShowEffect();
		}

	}

	public void createPowerPiece(){

	}

	void chainBoxShowEffect(){

		// Reads the chain back from the text just written, so the field must hold an integer
		// string; init resets it to "0", and other text would make int.Parse throw.
		int currentChain = int.Parse(transform.Find("Plus/Content").GetComponent<Text>().text);

		// The score rises by the Content value and the display is told the Plus/Content value;
		// both hold the same chain, so a chain of 3 adds 3 to each.
		chainSpawner.GetComponent<ChainCoinSpawner>().gpsManager.GetComponent<GamePlaySceneManager>().score += int.Parse(transform.Find("Content").GetComponent<Text>().text);
		
		chainSpawner.GetComponent<ChainCoinSpawner>().gpsManager.gameObject.GetComponent<GamePlaySceneManager>().addScoreDisplay(currentChain);
	}

	public void updateLocale() {

		LocaleConfigId localeConfigId = GameState.instance.me.localeConfigId;
		// Every locale other than Korean gets normalChainSprite.
		if (localeConfigId == LocaleConfigId.Korean) {

			transform.Find("Title/TitleImage").GetComponent<Image>().sprite = korChainSprite;

		}
		//english 
		else {

			transform.Find("Title/TitleImage").GetComponent<Image>().sprite = normalChainSprite;
		}
		
	}

	public void resetChainSpawn(){
		immediateHide();
	}
}
