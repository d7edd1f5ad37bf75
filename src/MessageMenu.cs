/*
 * Lists inbox messages as panels built from a prefab. Refresh disables scrolling, shows the
 * blocker and starts a connection check with an error handler. initWithData rebuilds every panel
 * from the data passed in, and deleteMessage removes one panel together with its stored entry.
 * Both fire the count-update callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MessageMenu : Menu {
	public delegate void OnMessageCountUpdate();
	public OnMessageCountUpdate onMessageCountUpdateFunc;

	public Text titleText;
	public Text messageText;
	public ScrollRect scrollRect;
	public GameObject panelContainer;
	public GameObject messagePanelPrefab;

	private List<MessagePanel> messagePanelList;

	public override void init ()
	{
		base.init ();
		messageText.gameObject.SetActive (false);
	}

	public void backCloseMenu(){
		onCloseButtonClick ();
	}

	public void onCloseButtonClick(){
		closeMenu ("MenuHideAnimation");
	}

	public void onRefreshButtonClick(){
		scrollRect.enabled = false;
		messageText.gameObject.SetActive(false);
		MenuManager.instance.blockerHideAll(true,true);
		// onRetrieveMessageError is the handler passed for a failed connection or retrieval.
		GameState.instance.checkInternetConnection (GameState.instance.retrieveMessages, null, null, onRetrieveMessageError);
	}

	public void onRetrieveMessageError(){		
		// A null list means no data has ever loaded, so the timeout is shown inline instead of
		// through the error menu.
		if (messagePanelList != null) {
			scrollRect.enabled = true;
			MenuManager.instance.errorMenu.showMenu(ErrorMsgType.ConnectionTimeout);
		} else {
			messageText.text = Language.Get("CONNECTION_TIMEOUT_MSG");
			messageText.gameObject.SetActive(true);	
		}
		MenuManager.instance.blockerHideAll(false,true);
	}

	public void initWithData(Dictionary<int,MessageData> messageDatas){
		scrollRect.enabled = true;
		if(messagePanelList==null) messagePanelList=new List<MessagePanel>();
		// Old panels are destroyed and the list is cleared before rebuilding, so calling this
		// twice does not duplicate entries.
		for(int i=0;i<messagePanelList.Count;i++){
			Destroy(messagePanelList[i].gameObject);
		}
		messagePanelList.Clear();
		MenuManager.instance.blockerHideAll (false, true);

		foreach(KeyValuePair<int,MessageData> kvp in messageDatas){

			GameObject _temp=Instantiate (messagePanelPrefab);
			_temp.transform.SetParent(panelContainer.transform);
			// SetParent keeps world position by default, which can change the scale, so the local
			// scale is reset to 1.
			_temp.transform.localScale=new Vector3(1f,1f,1f);
			MessagePanel _messagePanel=_temp.GetComponent<MessagePanel>();
			_messagePanel.init(kvp.Key,kvp.Value);

			messagePanelList.Add(_messagePanel);
		}
		if(messageDatas.Count>0)
			messageText.gameObject.SetActive(false);
		else{
			messageText.text=Language.Get("NO_MESSAGE")+".";
			messageText.gameObject.SetActive(true);
		}

		if(onMessageCountUpdateFunc!=null)
			onMessageCountUpdateFunc();
	}

	public void deleteMessage(int messageId){

		int _selectedIndex=-1;
		// This expects initWithData to have built the list. An id with no panel still removes the
		// stored entry and fires the callback.
		for(int i=0;i<messagePanelList.Count;i++){
			if(messagePanelList[i].messageId==messageId){
				_selectedIndex=i;
				break;
			}
		}
		if(_selectedIndex!=-1){
			Destroy(messagePanelList[_selectedIndex].gameObject);
			messagePanelList.RemoveAt(_selectedIndex);
		}
		GameState.instance.me.messageDatas.Remove (messageId);
		if(messagePanelList.Count==0){
			messageText.text=Language.Get("NO_MESSAGE")+".";
			messageText.gameObject.SetActive(true);
		}

		if(onMessageCountUpdateFunc!=null)
			onMessageCountUpdateFunc();
	}
	public override void updateLocale(){
		titleText.text = Language.Get("INBOX");
		// Null message data counts as still loading, and an empty dictionary shows the "no
		// message" text.
		if (GameState.instance.me.messageDatas == null) {
			messageText.text = Language.Get("LOADING")+"...";
		} else if (GameState.instance.me.messageDatas.Count == 0) {
			messageText.text = Language.Get("NO_MESSAGE")+".";
		}
		if (messagePanelList != null) {
			for (int i = 0; i < messagePanelList.Count; i++) {
				messagePanelList [i].updateMessageText ();
			}
		}
	}
}
