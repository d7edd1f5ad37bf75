/*
 * Scrolls the attached RawImage's texture downward by moving its uvRect a fixed step each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateBGTexture : MonoBehaviour {

	public float initialY = 0;

	void LateUpdate(){
		float currentY = initialY - Time.frameCount * 0.005f;
		currentY = currentY % 2;

		Rect r = new Rect (0, currentY - 1, 1, 1);
		gameObject.GetComponent<RawImage> ().uvRect = r;
	}
}
