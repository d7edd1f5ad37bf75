/*
 * Presents a single gacha result: it shows stars for the rarity, loads a sprite from Resources,
 * picks a badge from levelStatusCheck and refreshes the currency panels. The shorter showMenu
 * overload clears the type-unlock callback. With that callback null, showSpinAgainButton takes its
 * greyed-out path and showGachaRefund does nothing. Accepting closes the menu, fires the unlock
 * callback and destroys the effects. It then grants any GACHA-count achievement now met and saves
 * once for each new grant. Effects, share and the spin-again button are started by public calls
 * made from elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GachaResultMenu : Menu {
	public delegate void OnUnlockGachaDelegate(string gachaConfigId,bool isByGachaMenu);
	public OnUnlockGachaDelegate onUnlockGachaDelegate;
	public GameObject oneStarGameObject;
	public GameObject twoStarGameObject;
	public GameObject threeStarGameObject;
	public GameObject fourStarGameObject;
	public GameObject fiveStarGameObject;
	public GameObject confettiEffect;
	public GameObject rayEffect;
	public Image gachaResultBodyImage;
	public Text acceptButtonText;
	public Text shareButtonText;
	public Text upLevelText;
	public Text newText;

	public GameObject spinAgainButton;
	public GameObject shareButton;
	public Sprite coinImage;
	public Sprite diamondImage;

	private string gachaConfigId;
	private bool isByGachaMenu;
	private GameObject tempConfetti;
	private GameObject tempRay;
	private GachaConfig gachaConfig;

	public GameObject levelUpGO;
	public GameObject newGO;
	public GameObject isMaxedGO;
	public delegate void OnUnlockTypeGachaDelegate ();
	public OnUnlockTypeGachaDelegate onUnlockTypeGachaDelegate;
	public delegate void OnGachaResultMenuClose();
	public OnGachaResultMenuClose onGachaResultMenuCloseFunc;

	/// <summary>
	/// A value of 0 shows the "new" badge, and 1 shows the "maxed" badge and is the only value that
	/// allows the refund menu. Any other value shows "level up".
	/// </summary>
	int levelStatusCheck;
	public void showMenu(string gachaConfigId,bool isByGachaMenu,OnUnlockGachaDelegate onUnlockGachaDelegate,int levelStatusCheck){
		this.gachaConfigId=gachaConfigId;
		this.isByGachaMenu=isByGachaMenu;
		this.onUnlockGachaDelegate = onUnlockGachaDelegate;
		// Clearing this matters because a callback left over from an earlier spin would otherwise
		// make spin-again active and enable the refund.
		this.onUnlockTypeGachaDelegate=null;
		this.levelStatusCheck=levelStatusCheck;
		levelUpGO.SetActive(false);
		newGO.SetActive(false);
		isMaxedGO.SetActive(false);
		rayEffect.SetActive(false);
		hideAllStars();
		spinAgainButton.SetActive(false);
		// The id must exist in GachaCollection.gachaConfigs, and nothing here checks for it.
		gachaConfig = GachaCollection.gachaConfigs[gachaConfigId];
		showStars(gachaConfig.rarity);
		// Resources.Load returns null for a missing asset, which leaves the image with no sprite.
		gachaResultBodyImage.sprite = Resources.Load<Sprite>(gachaConfig.textureFileName);

		updateDiamondAndCoinPanels ();
		updateBubbleBox();

		base.showMenu();
	}

	/// <summary>
	/// Apart from labelling the ReSpinButton with the diamond or coin cost and icon, this matches
	/// the other overload but keeps the type-unlock callback.
	/// </summary>
	public void showMenu(string gachaConfigId,bool isByGachaMenu,OnUnlockGachaDelegate onUnlockGachaDelegate,OnUnlockTypeGachaDelegate onUnlockTypeGachaDelegate,bool diamondSpin,int levelStatusCheck){
		if(diamondSpin){
			// The path is relative to this menu, so a renamed child makes Find return null and the
			// GetComponent call throw.
			transform.Find ("ReSpinButton/Text").GetComponent<Text>().text=GameUtil.formatInteger(GameState.SPECIAL_GACHA_DIAMOND_COST);
			transform.Find ("ReSpinButton/Image").GetComponent<Image>().sprite=diamondImage;
		}else{
			transform.Find ("ReSpinButton/Text").GetComponent<Text>().text=GameUtil.formatInteger(GameState.REGULAR_GACHA_COIN_COST);
			transform.Find ("ReSpinButton/Image").GetComponent<Image>().sprite=coinImage;
		}
		this.gachaConfigId=gachaConfigId;
		this.isByGachaMenu=isByGachaMenu;
		this.onUnlockGachaDelegate = onUnlockGachaDelegate;
		this.onUnlockTypeGachaDelegate=onUnlockTypeGachaDelegate;
		this.levelStatusCheck=levelStatusCheck;
		levelUpGO.SetActive(false);
		newGO.SetActive(false);
		isMaxedGO.SetActive(false);
		rayEffect.SetActive(false);
		hideAllStars();
		spinAgainButton.SetActive(false);
		gachaConfig = GachaCollection.gachaConfigs[gachaConfigId];
		showStars(gachaConfig.rarity);
		gachaResultBodyImage.sprite = Resources.Load<Sprite>(gachaConfig.textureFileName);

		updateDiamondAndCoinPanels ();
		updateBubbleBox();

		base.showMenu();
	}

	public void hideAllStars(){
		oneStarGameObject.SetActive(false);
		twoStarGameObject.SetActive(false);
		threeStarGameObject.SetActive(false);
		fourStarGameObject.SetActive(false);
		fiveStarGameObject.SetActive(false);
	}

	/// <summary>
	/// A rarity outside 1 to 5 leaves every star hidden, because the callers run hideAllStars
	/// first.
	/// </summary>
	public void showStars(int gRarity){
		switch(gRarity){
		case 1:
			oneStarGameObject.SetActive(true);
			break;
		case 2:
			twoStarGameObject.SetActive(true);
			break;
		case 3:
			threeStarGameObject.SetActive(true);
			break;
		case 4:
			fourStarGameObject.SetActive(true);
			break;
		case 5:
			fiveStarGameObject.SetActive(true);
			break;
		default:
			break;
		}
	}

	public void onSpinAgainButtonClicked(){
		// Accepting first means this menu closes and the unlock callback fires before the next
		// spin is requested.
		onAcceptButtonClicked ();
		if(onUnlockTypeGachaDelegate!=null)
			onUnlockTypeGachaDelegate();
		spinAgainButton.SetActive(false);
	}
	public void showSpinAgainButton(){
		// Without a type callback, share is enabled but spin-again is shown disabled and reset to
		// the regular coin cost.
		if (onUnlockTypeGachaDelegate == null) {

			shareButton.SetActive(true);			
			shareButton.GetComponent<Button>().interactable=true;			
			shareButton.GetComponent<Image>().color=new Color(100f,100f,100f,1f);

			spinAgainButton.SetActive (true);
			spinAgainButton.GetComponent<Button>().interactable=false;			
			spinAgainButton.GetComponent<Image>().color=new Color(100f,100f,100f,0.7f);

			transform.Find ("ReSpinButton/Text").GetComponent<Text>().text=GameUtil.formatInteger(GameState.REGULAR_GACHA_COIN_COST);
			transform.Find ("ReSpinButton/Image").GetComponent<Image>().sprite=coinImage;
		} else {

			shareButton.SetActive(true);
			shareButton.GetComponent<Button>().interactable=true;
			shareButton.GetComponent<Image>().color=new Color(255f,255f,255f,1f);

			spinAgainButton.SetActive (true);
			spinAgainButton.GetComponent<Button>().interactable=true;
			spinAgainButton.GetComponent<Image>().color=new Color(255f,255f,255f,1f);
		}

		// The tutorial check runs last, so it overrides both branches: both buttons stay visible
		// but neither can be pressed.
		if (TutorialManager.instance.tutorialActive){
			shareButton.SetActive(true);
			shareButton.GetComponent<Button>().interactable=false;			
			shareButton.GetComponent<Image>().color=new Color(100f,100f,100f,0.7f);	
			
			spinAgainButton.SetActive (true);
			spinAgainButton.GetComponent<Button>().interactable=false;			
			spinAgainButton.GetComponent<Image>().color=new Color(100f,100f,100f,0.7f);
		}

	}

	public void showGachaRefund(){
		if(onUnlockTypeGachaDelegate!=null && levelStatusCheck==1)
			MenuManager.instance.gachaRefundMenu.showMenu();

	}

	public void backCloseMenu(){
		onAcceptButtonClicked ();
	}
	public void onAcceptButtonClicked(){
		// With a null animation name the menu closes at once, so onMenuClosed and
		// onGachaResultMenuCloseFunc run before the unlock callback below.
		closeMenu(null);
		if(onUnlockGachaDelegate!=null)
			onUnlockGachaDelegate(gachaConfigId,isByGachaMenu);

		hideAllStars();
		if (tempConfetti != null) {
			Destroy (tempConfetti);
		}
		if (tempRay != null) {
			Destroy (tempRay);
		}

		// For example, an entry needing 10 unlocked gachas, checked at 12 unlocked and not yet
		// owned, is recorded, saved and unlocked on Google Play only when signed in and connected.
		// The next pass skips it because hasAchievement is then true.
		int _achievementCount=AchievementCollection.googleAchievements.Count;
		for (int i = 0;i<_achievementCount;i++){
			AchievementConfigId _acId=AchievementCollection.googleAchievements[i];
			AchievementConfig _ac=AchievementCollection.achievementConfigs[_acId];
			if(_ac.requireKey==AchievementRequireKey.GACHA && GameState.instance.me.getGachaUnlockedCount()>=_ac.requireValue){
				if(!GameState.instance.me.hasAchievement(_acId)){
					GameState.instance.me.setAchievement(_acId, false);
					if (GameState.instance.me.hasLoginToGoogle && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
						GooglePlayManager.instance.UnlockAchievementById(_ac.achievementKey);
					}
					GameState.instance.saveDataToServer(0, true);
				}
			}
		}
		
		// The second loop reuses _achievementCount as the count of this list. These entries also have
		// to pass the platform check, and the main scene is asked to refresh only if at least one
		// of them was newly granted.
		bool _isForceToUpdateUI=false;
		_achievementCount=AchievementCollection.calbeviaAchievements.Count;
		for (int i = 0;i<_achievementCount;i++){
			AchievementConfigId _acId=AchievementCollection.calbeviaAchievements[i];
			AchievementConfig _ac=AchievementCollection.achievementConfigs[_acId];
			if(_ac.requireKey==AchievementRequireKey.GACHA && AchievementCollection.canClaimOnThisPlatform(_acId) && GameState.instance.me.getGachaUnlockedCount()>=_ac.requireValue){
				if(!GameState.instance.me.hasAchievement(_acId)){
					GameState.instance.me.setAchievement(_acId, false);
					GameState.instance.saveDataToServer(0, true);
					_isForceToUpdateUI=true;
				}
			}
		}
		
		// The main scene is refreshed only while it is the current scene, and otherwise the new
		// achievements wait for a later check.
		if(_isForceToUpdateUI){
			if(GameState.instance.currentScene.sceneName==MainScene.SCENE_NAME)
				GameState.instance.mainScene.checkCalbeviaAchievement();
		}



	}
	protected override void onMenuClosed ()
	{
		// The base hides the object and fires onHideMenuFunc before the result-specific close
		// callback runs.
		base.onMenuClosed ();
		if (onGachaResultMenuCloseFunc != null) {
			onGachaResultMenuCloseFunc();
		}
	}

	public void addConfettiEffect(){
		// Each call makes a new instance, but tempConfetti keeps only the latest one, which is the
		// one destroyed on accept.
		tempConfetti = Instantiate (confettiEffect);
		tempConfetti.transform.SetParent (transform, false);
	}
	public void addRayEffect(){
		// This reads gachaConfig, so it must run after a showMenu. Rarities 3 to 5 turn the ray
		// on, and anything lower turns it off.
		switch(gachaConfig.rarity){
		case 3:
			rayEffect.SetActive(true);
			break;
		case 4:
			rayEffect.SetActive(true);
			break;
		case 5:
			rayEffect.SetActive(true);
			break;
		default:
			rayEffect.SetActive(false);
			break;
		}
	}

	public void updateDiamondAndCoinPanels(){
		transform.Find ("DiamondPanel").GetComponent<DiamondPanel> ().updateDiamondAmountDisplay ();
		transform.Find ("CoinPanel").GetComponent<CoinPanel> ().updateCoinsAmountDisplay ();
	}
	public void updateBubbleBox(){

		if(levelStatusCheck==0){
			newGO.SetActive(true);
		}else if(levelStatusCheck==1){
			isMaxedGO.SetActive(true);
		}else{
			levelUpGO.SetActive(true);
		}

	}

	public void shareContent(){
		StartCoroutine(doShareContent());
	}
	
	private IEnumerator doShareContent(){
		// Waiting for the end of the frame lets rendering finish, so ReadPixels copies the
		// completed screen into a texture of screen size.
		yield return new WaitForEndOfFrame ();
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		Resources.UnloadUnusedAssets();
		// The texture is destroyed as soon as this call returns.
		AndroidSocialGate.StartShareIntent ("" + Language.Get ("SHARE"), gachaConfig.name, tex, "");
		Destroy (tex);
	}

	/// <summary>
	/// Like the other menus here, this hides Menu.updateLocale instead of overriding it.
	/// </summary>
	public void updateLocale(){
		upLevelText.text = Language.Get ("LEVEL_UP") + "!";
		newText.text = Language.Get ("NEW");
		acceptButtonText.text = Language.Get ("CONTINUE");
		shareButtonText.text = Language.Get ("SHARE");
	}
}
