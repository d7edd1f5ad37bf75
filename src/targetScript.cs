/*
 * Selects one of the customer placeholders tagged cPlaceHolder0 to cPlaceHolder3 as the target,
 * showing its targetImg, setting targetted and passing it to JSFGameManager.stmPlaceHolder.
 * cPlaceHolder0 starts targeted; a press clears the others, then selects this one or, if already
 * selected, opens its customer detail.
 */
using UnityEngine;
using System.Collections.Generic;

public class targetScript : MonoBehaviour 
{
	public GameObject inGameManager;
	public GameObject jsfGameManager;
	public GameObject dialogueBox;
	public bool targetted = false;

	JSFGameManager  gm{get{return JSFUtils.gm;}}
	List<GameObject> custGOs;
	// Use this for initialization
	void Start()
	{
		custGOs = new List<GameObject>();
		// FindGameObjectWithTag yields null when no active object has the tag, and removeTarget
		// would then fail on it, so all four placeholders must exist when Start runs.
		custGOs.Add(GameObject.FindGameObjectWithTag("cPlaceHolder0"));
		custGOs.Add(GameObject.FindGameObjectWithTag("cPlaceHolder1"));
		custGOs.Add(GameObject.FindGameObjectWithTag("cPlaceHolder2"));
		custGOs.Add(GameObject.FindGameObjectWithTag("cPlaceHolder3"));

		transform.FindChild("targetImg").gameObject.SetActive(false);
		transform.GetComponent<targetScript>().targetted=false;
		transform.FindChild("Damage").gameObject.SetActive(true);

		if(transform.gameObject.tag == "cPlaceHolder0")
		{
			transform.FindChild("targetImg").gameObject.SetActive(true);
			transform.GetComponent<targetScript>().targetted=true;
			jsfGameManager.gameObject.GetComponent<JSFGameManager>().stmPlaceHolder=gameObject;
		}
	}

	public void onCustomerPress()
	{		
		if(gm.canMove && !TutorialManager.instance.tutorialActive)
		{
			// removeTarget skips this object, so changeTarget sees its current state: tap
			// placeholder 2 while 0 is targeted and 0 clears, 2 becomes target; tap 2 again and
			// its detail opens.
			removeTarget();
			changeTarget(transform.gameObject);
		}
	}

	public void changeTarget(GameObject objecthit)
	{
		if(!objecthit.transform.FindChild("targetImg").gameObject.activeSelf)
		{
			objecthit.transform.FindChild("targetImg").gameObject.SetActive(true);
			objecthit.transform.GetComponent<targetScript>().targetted=true;
			jsfGameManager.gameObject.GetComponent<JSFGameManager>().stmPlaceHolder=objecthit.gameObject;
		}
		else if(objecthit.transform.FindChild("targetImg").gameObject.activeSelf)
			inGameManager.transform.GetComponent<GamePlaySceneManager>().showCharDetail(objecthit.transform.Find("Customer(Clone)").gameObject);

	}

	public void removeTarget()
	{
		if(custGOs!=null)
		{	
			foreach(GameObject go in custGOs)
			{
				if(go!=transform.gameObject)
				{	
					go.transform.FindChild("targetImg").gameObject.SetActive(false);
					go.transform.GetComponent<targetScript>().targetted=false;
				}
			}
		}
	}

	/// <summary>
	/// Hides only the image; targetted and stmPlaceHolder stay as they were.
	/// </summary>
	public void removeVisibilityTarget()
	{
		transform.FindChild("targetImg").gameObject.SetActive(false);
	}
}
