/*
 * Shows a gameplay page whose next button is switched off and on again when shown. toNextPage
 * unlocks the piece in every filled cell and asks TutorialManager to close this page and open the
 * next.
 */
using UnityEngine;

public class TutorialPart_19 : TutorialPage {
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
		// The off-then-on pair runs in the same call, so the button always ends up active.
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
		// Only filled cells are unlocked, matching pages that lock only filled cells.
		for(int i = 0; i < gm.boardWidth; i++)
		{
			for(int j = 0; j < gm.boardHeight; j++)
			{
				if(gm.board[i,j].isFilled) {
					gm.board[i,j].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = false;
				}
			}
		}

		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale(){
		base.updateLocale();
		skipButtonText.text = Language.Get("SKIP");
		speechText.text = Language.Get("TUTORIAL_GAMEPLAY_4");
	}
}
