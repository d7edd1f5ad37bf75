using UnityEngine;

/// <summary>
/// The first scene. A returning player's stored portal token signs in here; when the Facebook init
/// (or its timeout) and the portal's first load are done, the main scene follows.
/// </summary>
public class StartSplashScene : Scene {
	public const string SCENE_NAME = "Start";

	void Awake() {
		sceneName = SCENE_NAME;
	}

	public override void startScene() {
		base.startScene();
		string token = GameState.instance.me.calbeviaAccessToken;
		if (token != null && token != string.Empty) {
			GameState.instance.isInitializingCalbevia = true;
			Calbevia.Instance.token = token;
			Calbevia.Instance.OnRetrieveServerData = GameState.instance.onCalbeviaInitialRetrieveServerData;
			Calbevia.Instance.OnUserNotFoundErrorFunc = onCalbeviaInitialUserNotFound;
			Calbevia.Instance.RetrieveServerData(onCalbeviaInitialRetrieveServerDataError);
		}
	}

	/// <summary>
	/// A token the portal no longer knows is forgotten.
	/// </summary>
	void onCalbeviaInitialUserNotFound() {
		GameState.instance.me.setCalbeviaAccessToken(null);
		Calbevia.Instance.token = null;
		onCalbeviaInitialRetrieveServerDataError();
	}

	/// <summary>
	/// Without the portal's data the game goes on signed out of it.
	/// </summary>
	void onCalbeviaInitialRetrieveServerDataError() {
		GameState.instance.isInitializingCalbevia = false;
		Calbevia.Instance.OnRetrieveServerData = GameState.instance.onCalbeviaRetrieveServerData;
		onSceneReady();
	}

	public override void onSceneReady() {
		if (GameState.instance.currentScene == this && !GameState.instance.isInitializingCalbevia
			&& GameState.instance.fbState != FacebookState.IsInitializing) {
			// The portal's data is in, so the cloud save is checked too.
			if (Calbevia.Instance.loadServerDataStatus == GnLoadDataStatus.Loaded) {
				GameState.instance.doLoginToSushi();
			}
			GameState.instance.goToScene(GameState.instance.mainScene);
		}
	}
}
