using UnityEngine;

/// <summary>
/// The orb a combo sends out: it flies to the chosen board and turns that board's piece into the
/// given piece, keeping its colour.
/// </summary>
public class PowerOrb : MonoBehaviour {
	public float flightTime = 0.5f;

	private JSFBoard targetBoard;
	private JSFPieceDefinition pieceDefinition;
	private Vector3 startPosition;
	private float elapsedTime;

	public void setMovement(JSFBoard selected, JSFPieceDefinition pieceDefinition) {
		targetBoard = selected;
		this.pieceDefinition = pieceDefinition;
		startPosition = transform.position;
		elapsedTime = 0;
	}

	void Update() {
		if (targetBoard != null) {
			elapsedTime += Time.deltaTime;
			transform.position = Vector3.Lerp(startPosition, targetBoard.piece.thisPiece.transform.position, elapsedTime / flightTime);
			if (elapsedTime >= flightTime) {
				targetBoard.reset(pieceDefinition, targetBoard.piece.slotNum);
				targetBoard = null;
				Destroy(gameObject);
			}
		}
	}
}
