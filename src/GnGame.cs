/*
 * Holds one game's catalog record, filled from a SimpleJSON node by init. The four lists and the
 * played-platform map are never touched by init and must be filled by other code. Image and icon
 * file names become download URLs by prefixing a fixed upload path. GnGameItem reads the ids,
 * locale keys, iconUrl, platforms, achievements and playedPlatform to build a list entry.
 */
using System.Collections.Generic;
using SimpleJSON;

public class GnGame {
   public int           id;
   public string        name;
   public string        nameLocaleKey;
   public string        unique;
   public string        genre;
   public string        genreLocaleKey;
   public string        developer;
   public string        description;
   public string        currencyName;
   public string        icon;
   public string        iconUrl;
   public string        image;
   public string        imageUrl;
   public int           displayOrder;
   public string        status;
   public bool          active;

   /// <summary>
   /// Keyed by platform name. GnGameItem only checks whether the current platform is present as a
   /// key and never reads the bool value.
   /// </summary>
   public Dictionary<string, bool> playedPlatform = new Dictionary<string, bool>();

   public List<GnPurchase>     purchases = new List<GnPurchase>();
   public List<GnAchievement>  achievements = new List<GnAchievement>();
   public List<GnLocale>       locales = new List<GnLocale>();
   public List<GnPlatform>     platforms = new List<GnPlatform>();

   /// <summary>
   /// Assigns a field only when its key compares non-null, so absent keys keep earlier values; note
   /// that the JSON key UniqueName fills the field unique.
   /// </summary>
   public void init(JSONNode json) {
      if (json["Id"] != null) {
         id = json["Id"].AsInt;
      }
      if (json["Name"] != null) {
         name = (string)json["Name"];
      }
      if (json["NameLocaleKey"] != null) {
         nameLocaleKey = (string)json["NameLocaleKey"];
      }
      if (json["UniqueName"] != null) {
         unique = (string)json["UniqueName"];
      }
      if (json["Genre"] != null) {
         genre = (string)json["Genre"];
      }
      if (json["GenreLocaleKey"] != null) {
         genreLocaleKey = (string)json["GenreLocaleKey"];
      }
      if (json["Developer"] != null) {
         developer = (string)json["Developer"];
      }
      if (json["Description"] != null) {
         description = (string)json["Description"];
      }
      if (json["CurrencyName"] != null) {
         currencyName = (string)json["CurrencyName"];
      }
      if (json["Image"] != null) {
         image = (string)json["Image"];
         // Built only when Image is present, so imageUrl stays null otherwise; for example, Image
         // "a.png" yields the upload path followed by a.png.
         imageUrl = "https://asset.example/assets/img/uploads/" + image;
      }
      if (json["Icon"] != null) {
         icon = (string)json["Icon"];
         iconUrl = "https://asset.example/assets/img/uploads/" + icon;
      }
      if (json["DisplayOrder"] != null) {
         displayOrder = json["DisplayOrder"].AsInt;
      }
      if (json["Status"] != null) {
         status = (string)json["Status"];
      }
      if (json["Active"] != null) {
         active = json["Active"].AsBool;
      }
   }
}
