using UnityEngine;

public class horFXScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Destroys the parent, so the whole effect goes, not just this child.
	/// </summary>
	void selfDestructAfterAnim()
	{
		Destroy(transform.parent.gameObject);
		
	}
}
