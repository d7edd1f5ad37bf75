using UnityEngine;

/// <summary>
/// Base of the three scenes. GameState.goToScene ends the current scene and starts the next;
/// uiPanel holds what the scene shows.
/// </summary>
public class Scene : MonoBehaviour {
	public string sceneName;
	public GameObject uiPanel;

	public virtual void init() {
		uiPanel.SetActive(false);
	}

	public virtual void startScene() {
		uiPanel.SetActive(true);
	}

	/// <summary>
	/// Called when what the scene waits for has come (the Facebook init, the portal's first load).
	/// </summary>
	public virtual void onSceneReady() {
	}

	public virtual void endScene() {
		uiPanel.SetActive(false);
	}

	public virtual void updateLocale() {
	}
}
