/*
 * Runs a guided swipe step on the board. On showing, it lowers the swipe match requirement to 5
 * and the vertical piece's chain threshold to 0, locks every board piece except the one at (0,2),
 * and lifts that piece, four neighbours and the finger pointer to sorting order 1. A coroutine
 * then watches for objects tagged FlyingSushi. Once at least one has appeared and all are gone,
 * toNextPage unlocks the board, restores both thresholds from the values TutorialManager holds and
 * advances. While the page is active, Update keeps every SwipeLine sprite at order 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPart_14 : TutorialPage {
	public UnityEngine.UI.Text skipButtonText;
	/// <summary>
	/// Becomes true the first time a FlyingSushi object is seen, so the coroutine cannot advance
	/// before the swipe has produced one.
	/// </summary>
	bool sushiSetToFly;
	public GameObject fingerPointer;

	/// <summary>
	/// Its minChainAppear is zeroed while the page is shown and set back from
	/// TutorialManager.instance.oVerMin in toNextPage.
	/// </summary>
	public JSFVerticalPiece tempChangePieceLogic;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);

		if (onShowPageFunc != null)
			onShowPageFunc(this);

		gm.minSwipeMatch = 5;
		tempChangePieceLogic.minChainAppear = 0;
		// Every piece is locked first, and the cell at (0,2) is unlocked later in the same
		// iteration, so the lock must come before the cell checks.
		for(int board_width_index = 0; board_width_index < gm.boardWidth; board_width_index++)
		{
			for(int board_height_index = 0; board_height_index < gm.boardHeight; board_height_index++)
			{
				gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = true;

				if(board_width_index == 0 && board_height_index == 2)
				{
					// Only x and y follow the piece; the pointer keeps its own z.
					Vector3 tempPos = new Vector3(gm.board[board_width_index,board_height_index].piece.thisPiece.transform.position.x, gm.board[board_width_index,board_height_index].piece.thisPiece.transform.position.y, fingerPointer.transform.position.z);

					fingerPointer.transform.position = tempPos;
					fingerPointer.transform.Find("PosOff/Pointer").GetComponent<SpriteRenderer>().sortingOrder = 1;

					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = false;
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				// The cells (0,3), (1,4), (2,3) and (3,3) are only raised visually and stay
				// locked.
				if(board_width_index == 0 && board_height_index == 3)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 1 && board_height_index == 4)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 2 && board_height_index == 3)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 3 && board_height_index == 3)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}
			}
		}

		StartCoroutine(CheckSwipedAndFlyingSushi());


	}

	void Update()
	{
		// Runs every frame, so swipe line sprites created during the swipe are raised to order 1
		// as soon as they exist.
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
			// The tag count is read once per frame, and the flag latches on the first frame with
			// any match.
			if(GameObject.FindGameObjectsWithTag("FlyingSushi").Length > 0)
			{
				sushiSetToFly = true;
				yield return null;
			}
			else
			{
				yield return null;
			}

			// This check runs after the yield, on the next frame. For example, if sushi appears on
			// frame 10, the flag is set and the loop yields. If the sushi is gone by frame 12,
			// this test passes there and the loop breaks.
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

		// Both thresholds are put back only on this path; closePage does not touch them.
		tempChangePieceLogic.minChainAppear = TutorialManager.instance.oVerMin;
		gm.minSwipeMatch = TutorialManager.instance.oChainMin;

		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale(){
		base.updateLocale();
		skipButtonText.text = Language.Get("SKIP");
	}
}
