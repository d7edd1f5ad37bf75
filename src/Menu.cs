/*
 * Base class for the game's menus. init caches the Animator and hides the object, and showMenu
 * activates it and notifies a listener. closeMenu either plays a hide animation or closes at once.
 * canClose stops repeat closes until the next show.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
	public delegate void OnHideMenu (Menu menu);
	public delegate void OnShowMenu (Menu menu);

	public OnShowMenu onShowMenuFunc;
	public OnHideMenu onHideMenuFunc;

	protected bool isInit;
	private Animator animator;
	private bool canClose;

	public virtual void init(){
		isInit = true;
		canClose = true;
		animator = GetComponent<Animator>();
		gameObject.SetActive (false);
	}
	public virtual void updateLocale(){

	}
	public virtual void showMenu(){
		canClose = true;
		gameObject.SetActive (true);
		if (onShowMenuFunc != null) {
			onShowMenuFunc (this);
		}
	}
	public virtual void closeMenu(string animationName){
		if (canClose) {
			canClose = false;
			// This animated path does not call onMenuClosed, so the object stays active and no
			// hide callback fires from here.
			if (animator != null && animationName != null) {
				animator.Play (animationName);
			} else {
				onMenuClosed ();
			}
		}
	}

	protected virtual void onMenuClosed(){
		gameObject.SetActive (false);
		if (onHideMenuFunc != null) {
			onHideMenuFunc (this);
		}
	}
}
