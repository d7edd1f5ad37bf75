using System;
using System.IO;
using UnityEngine;
using Xunit;

// What the test classes share (`using static Support;`): a returning player's boot, a round's start, frames until a condition,
// what the game printed.
public static class Support {
	public const string menus = "MenuManager/menuPanel/";
	public const string GPSM = "GameScene/uiPanel/GamePlaySceneManager";
	public const string signedIn = ",\"calbeviaAccessToken\":\"token-mika\"";

	// A returning player (tutorial done) with more save values, e.g. ",\"coins\":5", in a new save file; a fresh servers' stand-in,
	// with a copy of its data where one file is replaced (removed when text is null).
	public static PlayerData boot(string prefs = "", string dataFile = null, string text = null) {
		Environment.SetEnvironmentVariable("STUB_SERVER_DATA", null);
		if (dataFile != null) {
			string folder = Path.Combine(Path.GetTempPath(), "sushi-data-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Server", "data"))) {
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			}
			File.Delete(Path.Combine(folder, dataFile));
			if (text != null) {
				File.WriteAllText(Path.Combine(folder, dataFile), text);
			}
			Environment.SetEnvironmentVariable("STUB_SERVER_DATA", folder);
		}
		Play.prefsFile = Path.GetTempFileName();
		Server.StandInServer.Reset();
		return restart(prefs);
	}

	// A restart with this local save (a flat JSON object of prefs keys), the servers' stand-in kept.
	public static PlayerData restart(string prefs) {
		File.WriteAllText(Play.prefsFile, "{\"tutorialVal\":1" + prefs + "}");
		Play.boot(false);
		return GameState.instance.me;
	}

	// Plays from the main scene up to the seated customers.
	public static GamePlaySceneManager play() {
		Play.tap("MainScene", "onPlayButtonClick");
		Play.tap(GPSM, "continueGame");
		StubEngine.Run(1f);
		return GameState.instance.gameScene.gamePlaySceneManager;
	}

	// Steps frames until done holds (at most 30 s of game time); a frame waits for the requests in flight.
	public static void until(Func<bool> done) {
		for (int i = 0; i < 900 && !done(); i++) {
			StubEngine.Step();
		}
		Assert.True(done());
	}

	// What the game printed meanwhile (Application.OpenURL prints "OpenURL <url>", an ad "Ad shown: ...").
	public static string printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
