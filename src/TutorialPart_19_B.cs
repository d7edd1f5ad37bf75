/*
 * Shows a gameplay page with a next button that is toggled off and on when shown. toNextPage
 * unlocks the piece in each filled cell, then calls closePrevTutorialPage rather than the
 * close-and-open call used by most pages.
 */
using UnityEngine;

public class TutorialPart_19_B : TutorialPage {
	public UnityEngine.UI.Text skipButtonText;
	public GameObject nextButtonGO;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);
		
		if (onShowPageFunc != null)
			onShowPageFunc(this);
		
		//For Hard Code (Work around since button dont follow pause screen effect)
		nextButtonGO.SetActive(false);
		// The button is left active after the pair of calls.
		nextButtonGO.SetActive(true);
	}
	
	public override void closePage()
	{
		if (canClose) {
			canClose = false;
			gameObject.SetActive(false);
			
			if (onHidePageFunc != null)
				onHidePageFunc(this);
		}
	}
	
	public void toNextPage()
	{
		// The isFilled check skips cells without a piece before their lock is cleared.
		for(int i = 0; i < gm.boardWidth; i++)
		{
			for(int j = 0; j < gm.boardHeight; j++)
			{
				if(gm.board[i,j].isFilled) {
					gm.board[i,j].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = false;
				}
			}
		}
		
		TutorialManager.instance.closePrevTutorialPage();
	}
	
	public override void updateLocale(){
		base.updateLocale();
		skipButtonText.text = Language.Get("SKIP");
		speechText.text = Language.Get("TUTORIAL_GAMEPLAY_4_B");
	}
}
