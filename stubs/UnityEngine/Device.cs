// Stand-in for the Unity engine's device and log classes (UnityEngine: Application, Screen, SystemInfo, Debug, LayerMask), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Reports a fixed Android device with a 720 by 1280 screen; the STUB_OFFLINE and STUB_LANGUAGE
	/// environment variables set network reachability and system language.
	/// </summary>
	public enum RuntimePlatform { Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese, English, Japanese, Korean, Thai, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { StubEngine.quitRequested = true; }
		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("STUB_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		public static SystemLanguage systemLanguage
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("STUB_LANGUAGE");
				if (string.IsNullOrEmpty(name)) return SystemLanguage.English;
				return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Phone"; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n')[0].Trim());
		}
	}

	// Built-in layers have Unity's numbers; a project layer gets the next free number on first use.
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		public static int NameToLayer(string layerName)
		{
			lock (layers)
			{
				// Unity returns -1 for an undefined name, but here the name gets the next number,
				// so the first new one gets 5 + 3 = 8.
				if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = layers.Count + 3;
				return layer;
			}
		}
	}
}
