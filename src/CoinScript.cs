/*
 * Moves a spawned coin. It starts in a random direction at speed and bounces with fading energy.
 * After two seconds it is pulled toward the scoreboard, and touching the ScoreCollector layer adds
 * one to the score display and destroys it.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {

	public float speed = 25f;
	public float speedToScoreBoard = 1f;
	private float kinEnergy = 1f;

	private Vector2 velocity;
	private Vector2 lastPos;
	public GameObject scoreBoard;
	private float startTime;
	public GameObject GPSManager;

	private float appearTime;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
		GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * speed;
	}
	
	void FixedUpdate () {
		Vector3 currentPos = transform.position;
		Vector2 myPositionWithoutZ = new Vector2(currentPos.x,currentPos.y);
		// Velocity is the position change since the last fixed step and serves as the incoming
		// direction on a bounce; on the first step lastPos is (0,0).
		velocity = myPositionWithoutZ - lastPos;
		lastPos = myPositionWithoutZ;
		if(Time.time - startTime > 2){
			float distance = Vector3.Distance(transform.position,scoreBoard.transform.position);
			// The lerp fraction is elapsed time times speedToScoreBoard over the remaining
			// distance; at 3 s with speed 1 and 6 units left it moves half way, and a fraction of
			// 1 or more puts it on the scoreboard.
			float coverTheDistance = (Time.time - startTime) * speedToScoreBoard;
			float lerpSpeed = coverTheDistance/distance;
			
			transform.position = Vector3.Lerp(transform.position, scoreBoard.transform.position, lerpSpeed);
		}

	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.collider.gameObject.layer == LayerMask.NameToLayer("ScoreCollector")){
			GPSManager.gameObject.GetComponent<GamePlaySceneManager>().addScoreDisplay(1);
			// The text shows animScore only after addScoreDisplay has updated it.
			GameState.instance.gameScene.scoreIndicator.text = ""+GPSManager.gameObject.GetComponent<GamePlaySceneManager>().animScore;
			Destroy(gameObject);
		}else {
			Vector3 contactNormal = col.contacts[0].normal;    
			Vector3 incidentVec = velocity.normalized;
			
			Vector3 newVec = Vector3.Reflect(incidentVec, contactNormal).normalized;
			// Each bounce leaves at double speed times the remaining energy, which drops by 0.2
			// per hit down to 0: 2x, 1.6x, 1.2x, and so on.
			GetComponent<Rigidbody2D>().velocity = new Vector2 (newVec.x, newVec.y) * speed *2f * kinEnergy;
			kinEnergy = Mathf.Clamp01(kinEnergy - 0.2f);
		}
	}
}
