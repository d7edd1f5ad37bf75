/*
 * Runs a guided swipe along a longer path than the vertical step. On showing, it zeroes the
 * horizontal piece's chain threshold, raises the swipe match requirement to 7, locks every piece
 * except the one at (6,5), and lifts that piece, six path cells and the finger pointer to sorting
 * order 1. A coroutine then waits for FlyingSushi objects to appear and then all vanish. After
 * that, toNextPage unlocks the board, restores both thresholds from TutorialManager's saved values
 * and advances. While the page is active, Update holds every SwipeLine sprite at order 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPart_16 : TutorialPage {
	public UnityEngine.UI.Text skipButtonText;
	/// <summary>
	/// Latches true once any FlyingSushi object exists, so the page cannot advance on the frames
	/// before the swipe resolves.
	/// </summary>
	bool sushiSetToFly;
	public GameObject fingerPointer;

	/// <summary>
	/// Its minChainAppear is 0 while shown and is restored from TutorialManager.instance.oHorMin on
	/// leaving.
	/// </summary>
	public JSFHorizontalPiece tempChangePieceLogic;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);

		if (onShowPageFunc != null)
			onShowPageFunc(this);

		tempChangePieceLogic.minChainAppear = 0;
		// A value of 7 here matches the seven highlighted cells: the start at (6,5) plus six
		// others.
		gm.minSwipeMatch = 7;
		// The lock comes first in each iteration, and the start cell (6,5) is unlocked after it,
		// so swapping the order would leave it locked.
		for(int board_width_index = 0; board_width_index < gm.boardWidth; board_width_index++)
		{
			for(int board_height_index = 0; board_height_index < gm.boardHeight; board_height_index++)
			{
				gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = true;

				if(board_width_index == 6 && board_height_index == 5)
				{
					Vector3 tempPos = new Vector3(gm.board[board_width_index,board_height_index].piece.thisPiece.transform.position.x, gm.board[board_width_index,board_height_index].piece.thisPiece.transform.position.y, fingerPointer.transform.position.z);

					fingerPointer.transform.position = tempPos;
					fingerPointer.transform.Find("PosOff/Pointer").GetComponent<SpriteRenderer>().sortingOrder = 1;

					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = false;
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				// The cells (6,4), (6,3), (5,3), (5,2), (4,1) and (3,1) are raised for display
				// only and remain locked.
				if(board_width_index == 6 && board_height_index == 4)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 6 && board_height_index == 3)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 5 && board_height_index == 3)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 5 && board_height_index == 2)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 4 && board_height_index == 1)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 3 && board_height_index == 1)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}
			}
		}

		StartCoroutine(CheckSwipedAndFlyingSushi());


	}

	void Update()
	{
		// This scan by tag happens every frame while the page object is active.
		GameObject[] goArray = GameObject.FindGameObjectsWithTag("SwipeLine");

		foreach(GameObject temp in goArray)
		{
			if(temp.GetComponent<SpriteRenderer>().sortingOrder != 1)
			{
				temp.GetComponent<SpriteRenderer>().sortingOrder = 1;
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

	IEnumerator CheckSwipedAndFlyingSushi()
	{
		while(true)
		{
			if(GameObject.FindGameObjectsWithTag("FlyingSushi").Length > 0)
			{
				sushiSetToFly = true;
				yield return null;
			}
			else
			{
				yield return null;
			}

			// The check follows the yield, so it reads the count on the frame after the last
			// check. The loop ends on the first resumed frame with the flag set and no FlyingSushi
			// left.
			if(sushiSetToFly &&
				GameObject.FindGameObjectsWithTag("FlyingSushi").Length == 0)
			{
				break;
			}
		}

		toNextPage();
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

		// The thresholds are restored only here; closePage does not reset them.
		tempChangePieceLogic.minChainAppear = TutorialManager.instance.oHorMin;
		gm.minSwipeMatch = TutorialManager.instance.oChainMin;

		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale(){
		base.updateLocale();
		skipButtonText.text = Language.Get("SKIP");
	}
}
