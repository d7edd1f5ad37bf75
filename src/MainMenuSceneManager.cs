using UnityEngine;
using UnityEngine.UI;

public class MainMenuSceneManager : MonoBehaviour {
		
	void Start () 
	{
	
	}

	void Update ()
	{
		
	}

	public void init()
	{
		gameObject.transform.FindChild("Canvas/PlaySub").gameObject.SetActive(false);
	}
}
