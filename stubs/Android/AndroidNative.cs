// Stand-in for the Android Native plug-in's helpers (SA_Singleton, AndroidGoogleAnalytics, AndroidNotificationManager,
// AndroidSocialGate), written for this project from their callers in src/: they print what they were asked and keep the
// scheduled notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

/// One instance a game, on its own object as the plug-in makes it; a reset engine makes the next one.
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;
	public static T instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	public void StartTracking() { Console.WriteLine("Analytics: start tracking"); }
	public void EnableAdvertisingIdCollection(bool enable) { Console.WriteLine("Analytics: advertising id collection " + enable); }
	public void CreateTransaction(string transactionId, string affiliation, float revenue, float tax, float shipping, string currencyCode)
	{
		Console.WriteLine("Analytics: transaction " + transactionId + " " + affiliation + " " + revenue + " " + currencyCode);
	}
	public void CreateItem(string transactionId, string name, string sku, string category, float price, int quantity, string currencyCode)
	{
		Console.WriteLine("Analytics: item " + transactionId + " " + name + " " + sku + " " + category + " " + price + " x" + quantity + " " + currencyCode);
	}
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public class ScheduledNotification
	{
		public string message;
		public int seconds;
	}

	public List<ScheduledNotification> scheduledNotifications = new List<ScheduledNotification>();

	public void ScheduleLocalNotification(string title, string message, int seconds)
	{
		Console.WriteLine("Notification scheduled in " + seconds + " s: " + title + ": " + message);
		scheduledNotifications.Add(new ScheduledNotification { message = message, seconds = seconds });
	}

	public void CancelAllLocalNotifications()
	{
		Console.WriteLine("Notifications cancelled");
		scheduledNotifications.Clear();
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Console.WriteLine("Share: " + caption + ": " + message);
	}
}
