using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages a horizontal ScrollRect: when a drag ends, the view snaps to the nearest of its screens
/// and the 1-based page is reported.
/// </summary>
public class ScrollRectSnap : MonoBehaviour {

	public int screens = 1;
	public OnScrollRectDragEnd OnScrollRectDragEndFunc;

	private ScrollRect scrollRect;

	/// <summary>
	/// Call after setting screens; the view starts on the first page.
	/// </summary>
	public void Init() {
		scrollRect = GetComponent<ScrollRect>();
		scrollRect.horizontalNormalizedPosition = 0f;
	}

	/// <summary>
	/// Called by the scroll view's end-drag event. Example: 3 screens and a position of 0.7 settle
	/// on page 2 at 0.5.
	/// </summary>
	public void OnDragEnd() {
		int page = 0;
		if (screens > 1) {
			page = Mathf.RoundToInt(Mathf.Clamp01(scrollRect.horizontalNormalizedPosition) * (screens - 1));
			scrollRect.horizontalNormalizedPosition = (float)page / (screens - 1);
		}
		if (OnScrollRectDragEndFunc != null) {
			OnScrollRectDragEndFunc(page + 1);
		}
	}

	public delegate void OnScrollRectDragEnd(int currentPage);
}
