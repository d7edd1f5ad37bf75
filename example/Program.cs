using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part that Unity played. It starts the servers' stand-in, boots the
/// game, runs its frames and reads commands from standard input, one a line:
/// tap PATH METHOD [ARG], key escape, wait SECONDS, show PATH, quit.
/// </summary>
public class Program {
	public static void Main() {
		string url = Server.StandInServer.Start();
		setDefault("STUB_SERVER_URL", url);
		setDefault("STUB_PING_ADDRESS", "127.0.0.1");
		StubEngine.Reset();
		GameBoot.boot();
		StubEngine.Run(1f);
		string line;
		while (!StubEngine.quitRequested && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				if (words.Length == 0) {
				} else if (words[0] == "quit") {
					break;
				} else if (words[0] == "tap" && words.Length > 2) {
					tap(words);
					StubEngine.Step();
				} else if (words[0] == "key" && words.Length > 1 && words[1] == "escape") {
					StubEngine.PressKey(KeyCode.Escape);
					StubEngine.Step();
				} else if (words[0] == "wait" && words.Length > 1) {
					StubEngine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				} else if (words[0] == "show" && words.Length > 1) {
					GameObject target = GameObject.Find(words[1]);
					if (target == null) {
						Console.WriteLine("no object " + words[1]);
					} else {
						show(target.transform);
					}
				} else {
					Console.WriteLine("unknown command: " + line);
				}
			} catch (Exception e) {
				Console.WriteLine(e);
			}
		}
		// Unity writes the player prefs to disk when the application quits.
		ObscuredPrefs.Save();
	}

	static void setDefault(string name, string value) {
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name))) {
			Environment.SetEnvironmentVariable(name, value);
		}
	}

	/// <summary>
	/// An argument that reads as a whole number is sent as an int, any other as a string.
	/// </summary>
	static void tap(string[] words) {
		GameObject target = GameObject.Find(words[1]);
		string argument = string.Join(" ", words, 3, words.Length - 3);
		int number;
		if (target == null) {
			Console.WriteLine("no object " + words[1]);
		} else if (words[2] == "onBoughtDiamond") {
			Console.WriteLine("refused: onBoughtDiamond is called only when the billing library reports a paid purchase");
		} else if (words.Length < 4) {
			target.SendMessage(words[2]);
		} else if (int.TryParse(argument, out number)) {
			target.SendMessage(words[2], number);
		} else {
			target.SendMessage(words[2], argument);
		}
	}

	static void show(Transform transform) {
		if (!transform.gameObject.activeInHierarchy) {
			return;
		}
		Text text = transform.GetComponent<Text>();
		if (text != null) {
			Console.WriteLine(path(transform) + ": " + text.text);
		}
		for (int i = 0; i < transform.childCount; i++) {
			show(transform.GetChild(i));
		}
	}

	static string path(Transform transform) {
		return transform.parent == null ? transform.name : path(transform.parent) + "/" + transform.name;
	}
}
