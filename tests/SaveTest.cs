/*
 * Checks that local save values survive a restart, that the energy-refill notice follows the
 * notification setting, that the save menu settles a cloud save against a local one in either
 * direction, and that cloud errors show their message. Each test boots with a prefs fragment, and
 * `restart` rewrites that local save while keeping the server state, so an upload made before a
 * restart is still there after it. Server calls answer over later frames, so `saved`, `saveMenu`
 * and `until` step frames until the expected state appears, and fail after 900 frames.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static Support;

// Player data, local and cloud saves, energy and its notice, through the start.
public class SaveTest {
	const string SaveMenu = menus + "SaveDataMenu";

	// Until the last post to player/savedata is answered.
	static void saved() {
		// The flag clears only once the upload is answered, so a restart made before this would
		// not find the save on the server.
		until(() => !GameState.instance.me.hasDataToSave);
	}

	// The settings menu's "load data": the save menu then shows the server's save beside this one.
	static void loadData(string server, string local) {
		Play.tap("MainScene", "onSettingsButtonClick");
		Play.tap(menus + "SettingsMenu", "onLoadDataButtonClick");
		saveMenu(server, local);
	}

	static void saveMenu(string server, string local) {
		// The server's coins arrive over later frames, so the test waits on them; by then the
		// local coins already show and are checked once.
		until(() => Play.show(SaveMenu).Contains("serverCoinsText: " + server));
		Assert.Contains("localCoinsText: " + local, Play.show(SaveMenu));
	}

	[Fact]
	public void coinsDiamondsAndEnergyComeBackAfterARestart() {
		// After the spin and the first coin pack, 200 of the 300 diamonds are expected to remain;
		// `Play.boot(false)` reloads the same prefs file, so the values below are read back from
		// the saved state.
		boot(",\"diamond\":300");
		Assert.Contains("timerText: " + Language.Get("MAX"), Play.show("MenuManager/EnergyPanel"));
		Play.tap("MainScene", "onGachaButtonClick");
		Play.tap(menus + "GachaMenu", "onSpinButtonPress");
		Play.tap(menus + "BuyCoinMenu", "onBuyButtonClick", 0);
		Play.boot(false);
		Assert.Contains("coinsText: 50,000", Play.show("MenuManager/CoinPanel"));
		Assert.Contains("diamondText: 200", Play.show("MenuManager/DiamondPanel"));

		// Energy 1 with regeneration started an hour ago is expected to read 3/5 with a fresh
		// period on the timer; the regex allows up to a minute of drift.
		restart(",\"energy\":1,\"regenStartTime\":" + (GameUtil.currentTimestamp() - 3600));
		string panel = Play.show("MenuManager/EnergyPanel");
		Assert.Contains("energyText: 3/5", panel);
		Assert.Matches("timerText: (30:00|29:[0-5][0-9])", panel);
	}

	[Fact]
	public void energyFullNoticeIsScheduledOnlyWhenNotificationsAreOn() {
		boot(",\"energy\":3");
		AndroidNotificationManager notices = SA_Singleton<AndroidNotificationManager>.instance;
		Play.tap("MainScene", "onPlayButtonClick");
		// Pressing play spends one of the 3 energy, leaving 3 short of the maximum of 5, so the
		// notice is due after three regeneration periods; the lower bound allows two seconds of
		// elapsed time.
		Assert.InRange(notices.scheduledNotifications[0].seconds, 3 * GameState.ENERGY_REGEN_SECONDS - 2, 3 * GameState.ENERGY_REGEN_SECONDS);
		Assert.Equal(Language.Get("ENERGY_REFILLED_NOTIFICATION"), notices.scheduledNotifications[0].message);

		restart(",\"energy\":3,\"enableNotifications\":false");
		Play.tap("MainScene", "onPlayButtonClick");
		Assert.Empty(SA_Singleton<AndroidNotificationManager>.instance.scheduledNotifications);
	}

	[Fact]
	public void eitherChoiceOfTheSaveMenuLeavesTheSameDataOnBothSides() {
		// The save times show in UTC on a device in another time zone.
		Environment.SetEnvironmentVariable("TZ", "Asia/Manila");
		// `TimeZoneInfo` caches the local zone, so without this the TZ change would not be seen.
		TimeZoneInfo.ClearCachedData();
		boot(signedIn + ",\"playCount\":1,\"coins\":111,\"diamond\":22");
		GameState.instance.saveDataToServer(1, false);
		saved();
		// Same account token, different local values: the upload made above stands as another
		// device's save.
		restart(signedIn + ",\"playCount\":1,\"coins\":5,\"diamond\":7");
		// Signing in meets the other device's save on the server, and the save menu offers both.
		saveMenu("111", "5");
		Assert.Contains("serverDiamondText: 22", Play.show(SaveMenu));
		Play.tap(SaveMenu, "onKeepServerButtonClick");
		Assert.Contains("coinsText: 111", Play.show("MenuManager/CoinPanel"));
		Assert.Contains("diamondText: 22", Play.show("MenuManager/DiamondPanel"));
		saved();
		loadData("111", "111");
		string shown = Regex.Match(Play.show(SaveMenu), "serverSaveTimeText: (.*)").Groups[1].Value;
		// If the menu showed Manila local time (UTC+8), the parsed time would be hours off and
		// fall outside the 0–60 second window.
		Assert.InRange((DateTime.UtcNow - DateTime.ParseExact(shown, "d/M/yyyy h:mm:sstt", CultureInfo.InvariantCulture)).TotalSeconds, 0, 60);
		Environment.SetEnvironmentVariable("TZ", null);
		// Restores the default zone so later tests read local time normally.
		TimeZoneInfo.ClearCachedData();

		restart(signedIn + ",\"playCount\":1,\"coins\":9");
		loadData("111", "9");
		Play.tap(SaveMenu, "onKeepLocalButtonClick");
		saved();
		loadData("9", "9");
	}

	[Fact]
	public void cloudSaveErrorsShowTheirMessage() {
		Play.boot();
		// The server knows no account for this token, so the error is shown and the token is
		// cleared.
		GameState.instance.me.setCalbeviaAccessToken("token-nobody");
		GameState.instance.retrieveDataFromServer(GameState.instance.onRetrieveDataError);
		until(() => Play.show(menus + "ErrorMenu").Contains(Language.Get("CALBEVIA_USER_NOT_FOUND_MSG")));
		Assert.Null(GameState.instance.me.calbeviaAccessToken);

		restart(signedIn);
		// Nothing listens on port 9 of the loopback address, so the request times out.
		Environment.SetEnvironmentVariable("STUB_SERVER_URL", "http://127.0.0.1:9");
		GameState.instance.retrieveDataFromServer(GameState.instance.onRetrieveDataError);
		until(() => Play.show(menus + "ErrorMenu").Contains(Language.Get("CONNECTION_TIMEOUT_MSG")));
	}
}
