using UnityEngine;

/// <summary>
/// A seated customer. GamePlaySceneManager.spawnCustomer sets its card values; DamageScript takes
/// life off it. At no life left it is full: its bill goes to the score, as many coins fly to the
/// score board, and the next customer takes the seat.
/// </summary>
public class NormalCustomerClass : MonoBehaviour {
	public string id;
	public int level;
	public float maxLife;
	public float life;
	public string cust_Display_Name;
	public int pointValue;
	public string textureFileName;
	public string hasMouth;
	public AbilityConfigId abilityConfigId;
	public int numOfAbility;

	private GamePlaySceneManager gpsManager;
	private bool isFull;

	public virtual void Start() {
		basicStart();
	}

	public void basicStart() {
		gpsManager = GameState.instance.gameScene.gamePlaySceneManager;
		isFull = false;
		showDialogue(true);
	}

	public void changeSprite() {
		GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(textureFileName);
	}

	public void lifeDown() {
		if (life <= 0 && !isFull) {
			isFull = true;
			gpsManager.customerFull(pointValue, gameObject);
			gpsManager.coinsStartSpawn(pointValue, gameObject);
			gpsManager.immediate_Spawn_After_Destroy(gameObject);
		} else if (!isFull) {
			showDialogue(false);
		}
	}

	/// <summary>
	/// The seat's bubble greets on sitting down and thanks for each serving.
	/// </summary>
	void showDialogue(bool isSeatIn) {
		RandomizeDialogue dialogue = transform.parent.GetComponent<targetScript>().dialogueBox.GetComponent<RandomizeDialogue>();
		dialogue.showRandomString(isSeatIn ? dialogue.randomSeatString : dialogue.randomStrings);
	}
}
