/*
 * Shows a damage number for 0.8 seconds and drives a sibling customer object under the same
 * parent: it lowers the customer's life and toggles its mouthPos child. The dialogue box of the
 * parent's targetScript is hidden at start, and again through disableDialogueBox or
 * stopShowImmediately.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DamageScript : MonoBehaviour
{
    public GameObject customerInfo;
    public GameObject damageTextDisplay;

    private GameObject selfPlaceHolder;

    JSFGameManager gm { get { return JSFUtils.gm; } }

    [HideInInspector]
    void Start()
    {
        StopAllCoroutines();
        damageTextDisplay.SetActive(false);

        // disableDialogueBox relies on this parent reference, so it works only once Start has run.
        selfPlaceHolder = transform.parent.gameObject;

        if (selfPlaceHolder.transform.GetComponent<targetScript>().dialogueBox != null)
        {
            selfPlaceHolder.transform.GetComponent<targetScript>().dialogueBox.SetActive(false);
        }
    }

    void Update()
    {

    }

    public void display(int totalDamage)
    {
        damageTextDisplay.GetComponent<Text>().text = totalDamage.ToString();
        // The coroutine is started by name, and the StopAllCoroutines call in stopShowImmediately
        // can cut the 0.8-second display short.
        StartCoroutine("showMe");
    }

    public IEnumerator showMe(){
		damageTextDisplay.SetActive(true);

		yield return new WaitForSeconds(0.8f);

		damageTextDisplay.SetActive(false);
	}

    public void custMinusHealth(float damageDone)
    {
        // The customer is looked up by its clone name on every call; lifeDown runs after life has
        // already been lowered.
        customerInfo = transform.parent.gameObject.transform.FindChild("Customer(Clone)").gameObject;

        customerInfo.GetComponent<NormalCustomerClass>().life -= damageDone;
        customerInfo.GetComponent<NormalCustomerClass>().lifeDown();
    }

    public void checkForFlyingSushi()
    {
        customerInfo = transform.parent.gameObject.transform.FindChild("Customer(Clone)").gameObject;

        // mouthPos is hidden only when hasMouth is any string other than "0"; setMouthAction shows
        // it again under the same rule.
        if (customerInfo.GetComponent<NormalCustomerClass>().hasMouth.Equals("0") != true)
        {
            transform.parent.Find("Customer(Clone)/mouthPos").gameObject.SetActive(false);
            
        }
    }

    public void disableDialogueBox()
    {
        if (selfPlaceHolder.transform.GetComponent<targetScript>().dialogueBox != null)
        {
            selfPlaceHolder.transform.GetComponent<targetScript>().dialogueBox.SetActive(false);
        }
    }

    public void setMouthAction()
    {
        customerInfo = transform.parent.gameObject.transform.FindChild("Customer(Clone)").gameObject;

        if (customerInfo.GetComponent<NormalCustomerClass>().hasMouth.Equals("0") != true)
        {
            transform.parent.Find("Customer(Clone)/mouthPos").gameObject.SetActive(true);
        }
    }

    public void stopShowImmediately()
    {
        StopAllCoroutines();
        damageTextDisplay.SetActive(false);

        // Unlike disableDialogueBox, this check lets the method run before Start has set
        // selfPlaceHolder.
        if ((selfPlaceHolder != null) && (selfPlaceHolder.transform.GetComponent<targetScript>().dialogueBox != null))
        {
            selfPlaceHolder.transform.GetComponent<targetScript>().dialogueBox.SetActive(false);
        }
    }
}
