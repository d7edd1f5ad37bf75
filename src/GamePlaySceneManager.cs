/*
 * Runs one round of the sushi puzzle scene: init clears the previous round, rebuilds the coin
 * container and score board, restarts the board and freezes time, and continueGame unfreezes time
 * and seats a customer in each of the four placeholders. customerFull adds to the real score while
 * coinsStartSpawn emits coin sprites, and addScoreDisplay raises the separate animScore shown on
 * screen. endGame credits score to the player's coins and saves, whereas leaveGameScene returns to
 * the main scene without crediting. currentState gates init, which only acts when it is justActive
 * and then moves it to onProg.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using JsonFx.Json;

public class PlayerScoreData
{
	public PlayerScoreData(string fbid, int score)
	{
		this.fbid = fbid;
		this.score = score;
	}

	public string fbid;
	public int score;
}

public class RankingData
{
	/// <summary>
	/// name and pictureURL are not set here and stay null until assigned.
	/// </summary>
	public RankingData(string id, int score)
	{
		this.id = id;
		this.score = score;
	}

	public string id;
	public int score;
	public string name;
	public string pictureURL;
}

public class RankingRewardData
{
	public RankingRewardData(string type, int amount)
	{
		this.type = type;
		this.amount = amount;
	}

	public string type;
	public int amount;
}

public class GamePlaySceneManager : MonoBehaviour
{
	public int num_Of_ClientType;
	/// <summary>
	/// score is the true total that endGame credits as coins; animScore is what the score board
	/// shows, raised separately through addScoreDisplay, so the two can differ during a round.
	/// </summary>
	public int score;
	public float animScore;
	public GameObject splashNoMove;
	public GameObject splashStart;
	public GameObject pauseMenuBTint;
	public GameObject puzzleManager;
	public GameObject canvasDisplay;
	public GameObject coinsContainer;
	/// <summary>
	/// Each of the four placeholders holds at most one child named "Customer(Clone)", which is how
	/// init and spawnCustomer find seated customers.
	/// </summary>
	public GameObject ph_0;
	public GameObject ph_1;
	public GameObject ph_2;
	public GameObject ph_3;
	public GameObject cwc_0;
	public GameObject cwc_1;
	public GameObject cwc_2;
	/// <summary>
	/// Coin prefab; Start wires its CoinScript, so clones made in coinsAppearance start with these
	/// references.
	/// </summary>
	public GameObject cSprite;
	public GameObject scoreBoardCollider;
	public GameObject tempCustPlaceHolder;
	public GameObject comboBox;
	public GameObject chainBox;

	[HideInInspector]
	public GPSMState currentState;
	[HideInInspector]
	public int comboCount;
	[HideInInspector]
	public GameObject tempCoinsContainer;
	[HideInInspector]
	public List<string> customersLeftImages;

	private JSFGameManager gm
	{
		get
		{
			return JSFUtils.gm;
		}
	}

	/// <summary>
	/// Starting in inAct means init does nothing until the state is set to justActive.
	/// </summary>
	private void Start()
	{
		cSprite.GetComponent<CoinScript>().scoreBoard = scoreBoardCollider;
		cSprite.GetComponent<CoinScript>().GPSManager = gameObject;
		currentState = GPSMState.inAct;
	}

	public void init()
	{
		if (currentState == GPSMState.justActive)
		{
			// Clears power animations and flying sushi left over from the previous round.
			if (GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation").Length > 0)
			{
				foreach (GameObject puzzle in GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation"))
				{
					Destroy(puzzle);
				}
			}
			if (GameObject.FindGameObjectsWithTag("FlyingSushi").Length > 0)
			{
				foreach (GameObject sushi in GameObject.FindGameObjectsWithTag("FlyingSushi"))
				{
					Destroy(sushi);
				}
			}

			chainBox.transform.GetComponent<ChainPopUp>().resetChainSpawn();

			comboBox.transform.GetComponent<ComboPopUp>().resetComboSetup();
			
			// Destroying the old container removes any coins still inside it; a fresh one is
			// created below.
			if (tempCoinsContainer != null)
			{
				Destroy(tempCoinsContainer);
			}

			customersLeftImages = new List<string>();
			splashStart.SetActive(true);
			pauseMenuBTint.SetActive(true);
			comboCount = 0;
			tempCoinsContainer = Instantiate(coinsContainer);
			tempCoinsContainer.gameObject.transform.SetParent(gameObject.transform);
			score = 0;
			animScore = 0;
		    
			chainBox.transform.GetComponent<ChainPopUp>().init();
			comboBox.transform.GetComponent<ComboPopUp>().init();

			canvasDisplay.transform.FindChild("TopBar/ScoreBoard/ScoreIndicator").gameObject.GetComponent<Text>().text = "" + score;

			// Moving to onProg makes further init calls no-ops until the state is justActive
			// again.
			currentState = GPSMState.onProg;

            if (ph_0.transform.FindChild("Customer(Clone)") != null)
            {
                Destroy(ph_0.transform.FindChild("Customer(Clone)").gameObject);
            }

            if (ph_1.transform.FindChild("Customer(Clone)") != null)
            {
                Destroy(ph_1.transform.FindChild("Customer(Clone)").gameObject);
            }

            if (ph_2.transform.FindChild("Customer(Clone)") != null)
            {
                Destroy(ph_2.transform.FindChild("Customer(Clone)").gameObject);
            }

            if (ph_3.transform.FindChild("Customer(Clone)") != null)
            {
                Destroy(ph_3.transform.FindChild("Customer(Clone)").gameObject);
            }

			ph_0.transform.Find("Damage").GetComponent<DamageScript>().stopShowImmediately();
			ph_1.transform.Find("Damage").GetComponent<DamageScript>().stopShowImmediately();
			ph_2.transform.Find("Damage").GetComponent<DamageScript>().stopShowImmediately();
			ph_3.transform.Find("Damage").GetComponent<DamageScript>().stopShowImmediately();

			cwc_0.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			cwc_1.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			cwc_2.gameObject.GetComponent<BoxCollider2D>().enabled = false;

			cwc_0.gameObject.GetComponent<BoxCollider2D>().enabled = true;
			cwc_1.gameObject.GetComponent<BoxCollider2D>().enabled = true;
			cwc_2.gameObject.GetComponent<BoxCollider2D>().enabled = true;

			// The board restarts before the tutorial layout is applied, so the tutorial pieces
			// overwrite the fresh board.
			gm.gameRestart();
			
			if (TutorialManager.instance.tutorialActive)
			{
				setTutorialPuzzle();
			}

			// Time stays frozen until continueGame or continueFromNoMoveSplash sets the scale back
			// to 1.
			Time.timeScale = 0;
		}
	}

	public void setTutorialPuzzle()
	{
		// Rows are listed top to bottom, while board y counts from the bottom, hence the row index
		// boardHeight - loopY - 1; with boardHeight 6, cell (0,0) reads tutorialGrid[5,0] = 4. The
		// board must be at most 8 wide and 6 high or indexing goes out of range.
		int[,] tutorialGrid = new int[,]{
			{4,2,2,2,2,3,4,2},
			{1,0,0,0,2,3,4,1},
			{0,2,1,1,1,4,4,2},
			{0,3,3,2,3,4,2,3},
			{1,1,2,4,4,1,0,4},
			{4,4,3,0,1,2,0,3}
		};

		for (int loopX = 0; loopX < gm.boardWidth; loopX++)
		{
			for (int loopY = 0; loopY < gm.boardHeight; loopY++)
			{
				gm.board[loopX, loopY].reset(gm.pieceTypes[0], tutorialGrid[gm.boardHeight - loopY - 1, loopX]);
			}
		}
	}

	/// <summary>
	/// Only an onProg round is moved to inAct; other states are left unchanged.
	/// </summary>
	public void tempDeinit()
	{
		if (currentState == GPSMState.onProg)
		{
			currentState = GPSMState.inAct;
		}
	}

	public void coinsStartSpawn(int pointsGain, GameObject fullCustomer)
	{
		// Copying the position first lets the coroutine keep spawning at that spot even if the
		// customer is destroyed meanwhile.
		Vector3 fullCustomerVect = fullCustomer.transform.position;
		StartCoroutine(coinAnimSpawn(fullCustomerVect, pointsGain));
	}

	public void customerFull(int pointsGain, GameObject fullCustomer)
	{
		score += pointsGain;
	}

	/// <summary>
	/// Spawns one coin per point, e.g. pointsGain 5 gives five coins; the tiny wait still resumes
	/// no sooner than the next frame, and scaled waits stall while timeScale is 0.
	/// </summary>
	IEnumerator coinAnimSpawn(Vector3 fullCustomerVect, int pointsGain)
	{
		int pointsToGain = 0;
		while (pointsToGain < pointsGain)
		{
			coinsAppearance(fullCustomerVect);
			yield return new WaitForSeconds(0.0001f);
			pointsToGain += 1;
		}
	}

	public void coinsAppearance(Vector3 fullCustomerVect)
	{
		// Unity treats a destroyed container as null, so coins still queued after endGame or
		// leaveGameScene are dropped.
		if (tempCoinsContainer != null)
		{
			GameObject instantiated = Instantiate(cSprite);
			instantiated.transform.parent = tempCoinsContainer.gameObject.transform;
			instantiated.transform.position = fullCustomerVect;
		}
	}

	public void addScoreDisplay(int scoreToGain)
	{
		// Accumulates rather than sets: animScore 10 plus 5 shows "15".
		animScore += scoreToGain;
		canvasDisplay.transform.FindChild("TopBar/ScoreBoard/ScoreIndicator").gameObject.GetComponent<Text>().text = "" + animScore;
	}

	public void endGame()
	{
		// Restores the sleep setting that continueGame overrode for play.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		chainBox.transform.GetComponent<ChainPopUp>().resetChainSpawn();
		comboBox.transform.GetComponent<ComboPopUp>().resetComboSetup();
		Destroy(tempCoinsContainer);
		animScore = 0;
		canvasDisplay.transform.FindChild("TopBar/ScoreBoard/ScoreIndicator").gameObject.GetComponent<Text>().text = "" + animScore;

		GameState.instance.lastCoinsGained = score;
		GameState.instance.me.setCoins(GameState.instance.me.coins + score);

		if (!TutorialManager.instance.tutorialActive)
		{
			GameState.instance.me.setPlayCount(GameState.instance.me.playCount + 1);
			// Play count and the rating prompt only advance outside the tutorial; isAskRating
			// moves from -1 to 0 once playCount reaches the threshold.
			if (GameState.instance.me.isAskRating == -1 && GameState.instance.me.playCount >= GameState.PLAY_COUNT_BEFORE_ASK_RATING)
            {
                GameState.instance.me.setIsAskRating(0);
            }
		}

		// Saving comes last so the coin, play-count and rating changes above are included.
		GameState.instance.saveDataToServer(0, true);
	}

	void spawnCustomer(Transform ph_T)
	{
		GachaConfig config = GameState.instance.me.randomGacha();

		// The filler id marks empty placeholders so it cannot match a real config id.
		string[] customerInGameConfigIds = new string[]{"NoCustomerIDFound", "NoCustomerIDFound", "NoCustomerIDFound", "NoCustomerIDFound"};

		if (ph_0.transform.FindChild("Customer(Clone)"))
		{
			customerInGameConfigIds[0] = ph_0.transform.FindChild("Customer(Clone)").GetComponent<CCommon>().id;
		}

		if (ph_1.transform.FindChild("Customer(Clone)"))
		{
			customerInGameConfigIds[1] = ph_1.transform.FindChild("Customer(Clone)").GetComponent<CCommon>().id;
		}

		if (ph_2.transform.FindChild("Customer(Clone)"))
		{
			customerInGameConfigIds[2] = ph_2.transform.FindChild("Customer(Clone)").GetComponent<CCommon>().id;
		}

		if (ph_3.transform.FindChild("Customer(Clone)"))
		{
			customerInGameConfigIds[3] = ph_3.transform.FindChild("Customer(Clone)").GetComponent<CCommon>().id;	
		}

		// Redraws until the id differs from every seated customer, so the pool randomGacha draws
		// from must hold an id not currently seated or this loop never ends.
		while (customerInGameConfigIds[0] == config.id
		       || customerInGameConfigIds[1] == config.id
		       || customerInGameConfigIds[2] == config.id
		       || customerInGameConfigIds[3] == config.id)
		{
			config = GameState.instance.me.randomGacha();
		}

		int level = GameState.instance.me.getGachaLevel(config.id);
		GameObject newCust = Instantiate(tempCustPlaceHolder);

		CCommon newCust_CCommon = newCust.transform.GetComponent<CCommon>();
		newCust_CCommon.id = config.id;
		newCust_CCommon.level = GameState.instance.me.getGachaLevel(config.id);
		newCust_CCommon.maxLife = GachaCollection.getLife(config, level);
		newCust_CCommon.life = newCust_CCommon.maxLife;
		newCust_CCommon.cust_Display_Name = config.name;
		newCust_CCommon.pointValue = GachaCollection.getBill(config, level);
		newCust_CCommon.textureFileName = config.textureFileName;
		newCust_CCommon.hasMouth = config.hasMouth;
		newCust_CCommon.abilityConfigId = config.abilityConfigId;
		newCust_CCommon.numOfAbility = config.numOfAbility;
		// Called after every field is set so the sprite reflects the new id and texture.
		newCust_CCommon.changeSprite();
		// The fixed name is what the placeholder lookups search for.
		newCust.name = "Customer(Clone)";
		newCust.gameObject.transform.SetParent(ph_T.transform);
		newCust.transform.localPosition = new Vector3(0, 0, 0);
	}

	public void immediate_Spawn_After_Destroy(GameObject customerToBeDes)
	{
		GameObject customer_Container = customerToBeDes.transform.parent.gameObject;
		// Spawning before destroying leaves the departing customer among the seated ids, so its id
		// is excluded from the new draw too.
		spawnCustomer(customer_Container.transform);
		Destroy(customerToBeDes);
	}

	public void pauseGame()
	{	
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		// In the tutorial no pause menu opens, but the sleep setting is still restored.
		if (!TutorialManager.instance.tutorialActive)
		{
			MenuManager.instance.pauseMenu.showMenu();
		}
	}

	public void leaveGameScene()
	{
		//destroy
		foreach (GameObject puzzle in GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation"))
		{
			Destroy(puzzle);
		}
		chainBox.transform.GetComponent<ChainPopUp>().resetChainSpawn();
		comboBox.transform.GetComponent<ComboPopUp>().resetComboSetup();
		Destroy(tempCoinsContainer);
		// Unlike endGame, score is not credited to the player's coins here.
		animScore = 0;

		GameState.instance.goToScene(GameState.instance.mainScene);
        GameState.instance.checkShowAnnouncement();
	}

	public void showCharDetail(GameObject customerInContainer)
	{
		string customerInContainerId = customerInContainer.GetComponent<CCommon>().id;
		MenuManager.instance.characterInfoMenu.showMenu(customerInContainerId);
	}

	public void continueFromNoMoveSplash()
	{
		// Resumes play after startNoMoveAnim froze time.
		gm.isPauseGame = false;
		Time.timeScale = 1;
		pauseMenuBTint.SetActive(false);
	}

	public void setComboBox(int comboIn)
	{
		comboCount = comboIn;
		comboBox.gameObject.transform.Find("Content").GetComponent<Text>().text = comboCount.ToString();
	}

	public void continueGame()
	{
		// The screen is kept awake while playing; endGame and pauseGame restore the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		splashStart.SetActive(false);
		pauseMenuBTint.SetActive(false);
		Time.timeScale = 1;
		// Started after timeScale is 1 because the spawn waits use scaled time.
		StartCoroutine(startGameCustomerSpawn());
	}

	public IEnumerator startGameCustomerSpawn()
	{
		// Seats customers in placeholder order 0 to 3, 0.1 seconds apart.
		spawnCustomer(ph_0.transform);
		yield return new WaitForSeconds(0.1f);
		spawnCustomer(ph_1.transform);
		yield return new WaitForSeconds(0.1f);
		spawnCustomer(ph_2.transform);
		yield return new WaitForSeconds(0.1f);
		spawnCustomer(ph_3.transform);
	}

	public void startNoMoveAnim()
	{
		pauseMenuBTint.SetActive(true);
		Time.timeScale = 0;
		splashNoMove.SetActive(true);
	}

	public enum GPSMState
	{
		justActive,
		onProg,
		justDeAct,
		inAct
	}
}
