// Stand-in for the JSF match-3 framework (JSFGameManager, JSFBoard, JSFGamePiece, JSFPieceDefinition and its kinds,
// JSFPieceTracker, JSFWinningConditions, JSFUtils), written for this project from its callers in src/: a small working
// model of a board of coloured pieces, swipes, chain and combo counters and a move limit, not the full game.
using System;
using System.Linq;
using UnityEngine;

public enum JSFGameState { GameActive, GameOver }

/// The kind of a piece; used as it is, a normal piece.
public class JSFPieceDefinition : MonoBehaviour
{
	public virtual bool isSpecial { get { return false; } }
}

public class JSFVerticalPiece : JSFPieceDefinition
{
	public int minChainAppear = 5;
	public override bool isSpecial { get { return true; } }
}

public class JSFHorizontalPiece : JSFPieceDefinition
{
	public int minChainAppear = 7;
	public override bool isSpecial { get { return true; } }
}

public class JSFBombPiece : JSFPieceDefinition
{
	public override bool isSpecial { get { return true; } }
}

public class JSFPieceTracker : MonoBehaviour
{
	public bool lockAllControls;
}

public class JSFGamePiece
{
	public GameObject thisPiece;
	public JSFPieceDefinition pd;
	/// The colour, 0 .. JSFGameManager.colours - 1.
	public int slotNum;
}

public class JSFBoard
{
	public JSFGamePiece piece;
	public JSFBoard(JSFGamePiece piece) { this.piece = piece; }
	public bool isFilled { get { return piece != null; } }
	public JSFPieceDefinition pd { get { return piece.pd; } }

	public void reset(JSFPieceDefinition pd, int slotNum)
	{
		piece.pd = pd;
		piece.slotNum = slotNum;
		piece.thisPiece.name = (pd == null ? "Piece" : pd.GetType().Name) + " " + slotNum;
	}
}

public static class JSFUtils
{
	static JSFGameManager current;
	public static JSFGameManager gm
	{
		get { if (current == null) current = UnityEngine.Object.FindObjectOfType<JSFGameManager>(); return current; }
	}
}

public class JSFGameManager : MonoBehaviour
{
	public int boardWidth = 8;
	public int boardHeight = 6;
	public int colours = 5;
	public int minSwipeMatch = 3;
	/// The piece kinds (set by the boot code); the first is the normal piece.
	public JSFPieceDefinition[] pieceTypes;
	public GameObject pieceManager;
	public GameObject powerOrbEffect;
	/// The seat the player targets.
	public GameObject stmPlaceHolder;
	/// The combo pop-up, which the board switches on when a swipe adds to the combo (the pop-up switches itself off).
	public GameObject comboBox;
	public JSFBoard[,] board;
	public JSFGameState gameState = JSFGameState.GameActive;
	public bool canMove = true;
	public bool isPauseGame;
	public int swipeCount;
	public int currentChain;
	public int currentCombo;
	public int maxComboReached;
	System.Random random = new System.Random();

	/// Makes the board's pieces, each an object with a JSFPieceTracker and a SpriteRenderer.
	void Awake()
	{
		board = new JSFBoard[boardWidth, boardHeight];
		for (int x = 0; x < boardWidth; x++)
			for (int y = 0; y < boardHeight; y++)
			{
				GameObject pieceObject = new GameObject("Piece", typeof(JSFPieceTracker), typeof(SpriteRenderer));
				pieceObject.transform.SetParent(transform, false);
				pieceObject.transform.position = new Vector3(x, y, 0);
				board[x, y] = new JSFBoard(new JSFGamePiece { thisPiece = pieceObject, pd = pieceTypes[0] });
			}
	}

	/// Fills the board with normal pieces of random colours and starts a round.
	public void gameRestart()
	{
		foreach (JSFBoard b in board) b.reset(pieceTypes[0], random.Next(colours));
		swipeCount = currentChain = currentCombo = maxComboReached = 0;
		gameState = JSFGameState.GameActive;
		canMove = true;
		isPauseGame = false;
		JSFWinningConditions conditions = GetComponent<JSFWinningConditions>();
		if (conditions != null) conditions.restart();
	}

	/// One swipe through the given boards: it counts when moves are allowed, it is at least minSwipeMatch long, every piece
	/// has the same colour and the first (where the finger starts) is not locked. The swiped sushi are in flight for half a
	/// second (objects tagged "FlyingSushi") and new pieces take their places; the chain is the swipe's length and the combo
	/// grows by one. Returns whether the swipe counted.
	public bool swipe(params JSFBoard[] path)
	{
		if (!canMove || isPauseGame || gameState != JSFGameState.GameActive || path.Length < minSwipeMatch) return false;
		if (path[0].piece.thisPiece.GetComponent<JSFPieceTracker>().lockAllControls) return false;
		foreach (JSFBoard b in path)
			if (b.piece.slotNum != path[0].piece.slotNum) return false;
		foreach (JSFBoard b in path)
		{
			Destroy(new GameObject("FlyingSushi") { tag = "FlyingSushi" }, 0.5f);
			b.reset(pieceTypes[0], random.Next(colours));
		}
		swipeCount++;
		currentChain = path.Length;
		currentCombo++;
		if (comboBox != null) comboBox.SetActive(true);
		JSFWinningConditions conditions = GetComponent<JSFWinningConditions>();
		if (conditions != null) conditions.checkGameOver();
		return true;
	}

	/// For the start and the tests, which have no finger to drag: swipes length pieces of the colour that most pieces have.
	public void swipeOf(int length)
	{
		JSFBoard[] boards = board.Cast<JSFBoard>().ToArray();
		int colour = Enumerable.Range(0, colours).OrderByDescending(c => boards.Count(b => b.piece.slotNum == c)).First();
		swipe(boards.Where(b => b.piece.slotNum == colour).Take(length).ToArray());
	}

	/// For the start and the tests: swipes the pieces at "x,y x,y ...", in that order.
	public void swipeAt(string cells)
	{
		swipe(cells.Split(' ').Select(cell => cell.Split(',')).Select(xy => board[int.Parse(xy[0]), int.Parse(xy[1])]).ToArray());
	}
}

/// Ends the round once allowedMoves swipes have been made.
public class JSFWinningConditions : MonoBehaviour
{
	public int allowedMoves = 20;
	public bool isGameOver;
	public Action onGameOverFunc;
	System.Random random = new System.Random();
	JSFGameManager gm { get { return GetComponent<JSFGameManager>(); } }

	internal void restart() { isGameOver = false; }

	internal void checkGameOver()
	{
		if (isGameOver || gm.swipeCount < allowedMoves) return;
		isGameOver = true;
		gm.canMove = false;
		if (onGameOverFunc != null) onGameOverFunc();
	}

	public JSFBoard getRandomBoard()
	{
		return gm.board[random.Next(gm.boardWidth), random.Next(gm.boardHeight)];
	}
}
