/*
 * Fills one game-list entry from a GnGame and chooses which action button to show for the current
 * platform. Init sets the texts, requests the icon through the Calbevia singleton, then picks
 * Play, Install or neither. ClickPlay opens the URL of the platform entry that Init found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class GnGameItem : MonoBehaviour {
   public int        gameId;
   public RawImage   icon;
   public Text       txtName;
   public Text       txtDeveloper;
   public Text       txtGenre;
   public Button     btnInstall;
   public Button     btnPlay;

   public Text       txtInstallGcoin;
   public Text       txtBtnPlay;

   public GnPlatform gamePlatform;

   public void Init(GnGame game) {
      gameId = game.id;
      txtName.text = GnLanguage.Get(game.nameLocaleKey);
      txtDeveloper.text = game.developer;
      txtGenre.text = GnLanguage.Get(game.genreLocaleKey);
      icon.texture = Calbevia.Instance.blankTexture;
      Calbevia.Instance.GetTexture(icon, game.iconUrl);

      UpdateLocale();

      // A game whose id equals Calbevia.Instance.gameId gets neither button and skips all platform
      // checks.
      if (game.id == Calbevia.Instance.gameId) {
         btnPlay.gameObject.SetActive(false);
         btnInstall.gameObject.SetActive(false);
         return;
      }

      // check game platform
      gamePlatform = null;
      // Takes the first platform entry whose name equals the current platform; any later
      // duplicates are ignored.
      for (int i = 0; i < game.platforms.Count; i++) {
         GnPlatform platform = game.platforms[i];
         if (platform.platform == Calbevia.Instance.platform) {
            gamePlatform = platform;
            break;
         }
      }

      // A game already played on this platform shows Play only if a platform entry matched, since
      // ClickPlay opens its URL.
      if (game.playedPlatform.ContainsKey(Calbevia.Instance.platform)) {
         btnPlay.gameObject.SetActive(gamePlatform != null);
         btnInstall.gameObject.SetActive(false);
      } else {
         if (gamePlatform == null) {
            btnInstall.gameObject.SetActive(false);
            btnPlay.gameObject.SetActive(false);
            return;
         }
         // find install achievement
         GnAchievement installAch = null;
         // Picks the first achievement with requireKey install on the current platform; if none
         // matches, Play is shown instead.
         for (int i = 0; i < game.achievements.Count; i++) {
            GnAchievement ach = game.achievements[i];
            Debug.Log(game.name + " " + ach.name + " " + ach.platform);
            if (ach.requireKey == "install" && ach.platform == Calbevia.Instance.platform) {
               installAch = ach;
               break;
            }
         }
         if (installAch != null) {
            btnInstall.gameObject.SetActive(true);
            // N0 adds group separators and drops decimals; for example, 1500 becomes 1,500 under
            // an English culture.
            txtInstallGcoin.text = installAch.qty.ToString("N0");
            btnPlay.gameObject.SetActive(false);
         } else {
            btnInstall.gameObject.SetActive(false);
            btnPlay.gameObject.SetActive(true);
         }
      }
   }

   public void ClickPlay() {
      // Play is shown only on paths where gamePlatform was found non-null.
      Application.OpenURL(gamePlatform.url);
   }

   public void UpdateLocale() {
      txtBtnPlay.text = GnLanguage.Get("PLAY");
   }
}
