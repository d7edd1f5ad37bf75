using UnityEngine;

/// <summary>
/// Text-only step that locks the board while its speech is shown.
/// </summary>
public class TutorialPart_17 : TutorialPage {
	public UnityEngine.UI.Text skipButtonText;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);

		if (onShowPageFunc != null)
			onShowPageFunc(this);

		// All pieces are locked; toNextPage unlocks them all again.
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
		skipButtonText.text = Language.Get("SKIP");
		speechText.text = Language.Get("TUTORIAL_GAMEPLAY_3");
	}
}
