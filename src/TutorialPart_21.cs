/*
 * Shows a text-only gameplay page that locks every board piece while visible. toNextPage unlocks
 * all the pieces and asks TutorialManager to close this page and open the next. Unlike the earlier
 * text pages, it has no skip button text to localise.
 */
using UnityEngine;

public class TutorialPart_21 : TutorialPage {
	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);
		
		if (onShowPageFunc != null)
			onShowPageFunc(this);
		
		// Every cell is locked without an isFilled check.
		for(int board_width_index = 0; board_width_index < gm.boardWidth; board_width_index++)
		{
			for(int board_height_index = 0; board_height_index < gm.boardHeight; board_height_index++)
			{
				gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = true;
			}
		}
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
		// The locks are cleared here, not in closePage.
		for(int board_width_index = 0; board_width_index < gm.boardWidth; board_width_index++)
		{
			for(int board_height_index = 0; board_height_index < gm.boardHeight; board_height_index++)
			{
				gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = false;
			}
		}
		
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}
	
	public override void updateLocale(){
		base.updateLocale();
		speechText.text = Language.Get("TUTORIAL_GAMEPLAY_5");
	}
}
