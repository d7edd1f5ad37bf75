using System;
using System.IO;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots a fresh game through the boot class against the servers' stand-in, as the start does, and drives it.
public static class Play {
	static string serverUrl;
	public static string prefsFile;

	public static void boot(bool newSave = true, string language = "English") {
		// The server is started once; its URL stays in the static field for every later boot.
		if (serverUrl == null) {
			serverUrl = Server.StandInServer.Start();
		}
		Environment.SetEnvironmentVariable("STUB_SERVER_URL", serverUrl);
		Environment.SetEnvironmentVariable("STUB_PING_ADDRESS", "127.0.0.1");
		Environment.SetEnvironmentVariable("STUB_LANGUAGE", language);
		// With newSave false, the last prefs file and the server's data are kept, so the game
		// loads what the previous boot saved. A boot must come first, because prefsFile is null
		// until then.
		if (newSave) {
			prefsFile = Path.Combine(Path.GetTempPath(), "sushi-prefs-" + Guid.NewGuid().ToString("N") + ".json");
			Server.StandInServer.Reset();
		}
		Environment.SetEnvironmentVariable("STUB_PREFS_FILE", prefsFile);
		StubEngine.Reset();
		ObscuredPrefs.Reload();
		GameBoot.boot();
		StubEngine.Run(10f);
	}

	public static void tap(string path, string method, object arg = null) {
		GameObject target = GameObject.Find(path);
		Assert.True(target != null, "no object " + path);
		if (arg == null) {
			target.SendMessage(method);
		} else {
			target.SendMessage(method, arg);
		}
		StubEngine.Step();
	}

	public static void key() {
		StubEngine.PressKey(KeyCode.Escape);
		StubEngine.Step();
	}

	// The active texts under a path, one a line, as the start's show prints them.
	public static string show(string path) {
		StringBuilder sb = new StringBuilder();
		GameObject root = GameObject.Find(path);
		if (root != null) {
			show(root.transform, sb);
		}
		return sb.ToString();
	}

	static void show(Transform transform, StringBuilder sb) {
		// An inactive object hides its whole subtree; children are visited depth-first in sibling
		// order.
		if (transform.gameObject.activeInHierarchy) {
			Text text = transform.GetComponent<Text>();
			if (text != null) {
				sb.AppendLine(transform.name + ": " + text.text);
			}
			for (int i = 0; i < transform.childCount; i++) {
				show(transform.GetChild(i), sb);
			}
		}
	}
}

public class BootTest {
	[Fact]
	public void bootsToTheMainSceneInTheDeviceLanguage() {
		Play.boot(true, "Japanese");
		Assert.Equal("Main", GameState.instance.currentScene.sceneName);
		Assert.Equal(LanguageCode.JA, LocalizationSettings.GetLanguageEnum(LocaleCollection.localeConfigs[GameState.instance.me.localeConfigId].gameLocaleId));
		Assert.Contains("playButtonText: プレイ", Play.show("MainScene"));
	}
}
