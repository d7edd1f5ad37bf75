/*
 * Guides a move between two unlocked pieces, at (2,2) and (1,2), with the pointer on (1,2) and two
 * more cells raised to order 1. A coroutine polls about every 0.01 seconds. While any
 * PuzzlePowerAnimation or FlyingSushi object exists, it hides the pointer and relocks every filled
 * piece. Once the pointer is hidden and both tags are gone, it waits 0.5 seconds and advances.
 * toNextPage only advances and leaves the pieces locked. While the page is active, Update keeps
 * SwipeLine sprites at order 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPart_18 : TutorialPage {
	public UnityEngine.UI.Text skipButtonText;
	public GameObject fingerPointer;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);

		if (onShowPageFunc != null)
			onShowPageFunc(this);

		for(int board_width_index = 0; board_width_index < gm.boardWidth; board_width_index++)
		{
			for(int board_height_index = 0; board_height_index < gm.boardHeight; board_height_index++)
			{
				gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = true;

				// This piece is unlocked and raised but gets no pointer; the pointer sits on
				// (1,2).
				if(board_width_index == 2 && board_height_index == 2)
				{
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = false;
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(board_width_index == 1 && board_height_index == 2)
				{
					Vector3 tempPos = new Vector3(gm.board[board_width_index,board_height_index].piece.thisPiece.transform.position.x, gm.board[board_width_index,board_height_index].piece.thisPiece.transform.position.y, fingerPointer.transform.position.z);

					fingerPointer.transform.position = tempPos;
					fingerPointer.transform.Find("PosOff/Pointer").GetComponent<SpriteRenderer>().sortingOrder = 1;

					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = false;
					gm.board[board_width_index,board_height_index].piece.thisPiece.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				// The cells (3,3) and (3,1) are highlighted only and stay locked.
				if(board_width_index == 3 && board_height_index == 3)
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
			// This runs on every poll while an animation is present, so pieces that refill during
			// the animation are locked again too.
			if(GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation").Length > 0 ||
				GameObject.FindGameObjectsWithTag("FlyingSushi").Length > 0)
			{
				fingerPointer.SetActive(false);

				for(int i = 0; i < gm.boardWidth; i++)
				{
					for(int j = 0; j < gm.boardHeight; j++)
					{
						// Only filled cells are touched, so cells without a piece are skipped.
						if(gm.board[i,j].isFilled) {
							gm.board[i,j].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls = true;
						}
					}
				}
			}

			// The inactive pointer acts as the record that an animation has started, since it is
			// hidden only in the branch above.
			if(!fingerPointer.activeSelf &&
				GameObject.FindGameObjectsWithTag("FlyingSushi").Length == 0 &&
				GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation").Length == 0)
			{

				// The 0.5 second pause runs before the loop breaks and the page advances.
				yield return new WaitForSeconds(0.5f);
				break;
			}

			yield return new WaitForSeconds(0.01f);
		}
		
		toNextPage();
	}

	/// <summary>
	/// Unlike the swipe pages, this does not unlock the board or restore thresholds.
	/// </summary>
	public void toNextPage()
	{
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale(){
		base.updateLocale();
		skipButtonText.text = Language.Get("SKIP");
	}
}
