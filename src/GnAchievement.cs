/*
 * Holds one achievement record copied from a SimpleJSON node. Callers create the object and then
 * call init with a node. The class only stores data. GnGameItem matches requireKey and platform
 * against the current platform to pick an install reward, and shows that reward from qty.
 */
using System;
using SimpleJSON;

public class GnAchievement {
   public int     id;
   public int     gameId;
   public string  key;
   public string  name;
   public string  nameLocaleKey;
   public string  description;
   public string  descriptionLocaleKey;
   public string  type;
   public int     qty;
   public string  requireKey;
   public int     requireOp;
   public float   requireValue;
   public string  platform;
   public int     status;

   /// <summary>
   /// Each field changes only when its key compares non-null, so a missing key leaves the field as
   /// it was: 0, null or 0f on a fresh object. A second init call on the same object merges values
   /// into it rather than resetting it.
   /// </summary>
   public void init(JSONNode json) {
      if (json["Id"] != null) {
         id = json["Id"].AsInt;
      }
      if (json["GameId"] != null) {
         gameId = json["GameId"].AsInt;
      }
      if (json["Platform"] != null) {
         platform = (string)json["Platform"];
      }
      if (json["Key"] != null) {
         key = (string)json["Key"];
      }
      if (json["Name"] != null) {
         name = (string)json["Name"];
      }
      if (json["NameLocaleKey"] != null) {
         nameLocaleKey = (string)json["NameLocaleKey"];
      }
      if (json["Description"] != null) {
         description = (string)json["Description"];
      }
      if (json["DescriptionLocaleKey"] != null) {
         descriptionLocaleKey = (string)json["DescriptionLocaleKey"];
      }
      if (json["Type"] != null) {
         type = (string)json["Type"];
      }
      if (json["Qty"] != null) {
         qty = json["Qty"].AsInt;
      }
      if (json["Status"] != null) {
         status = json["Status"].AsInt;
      }
      if (json["RequireKey"] != null) {
         requireKey = (string)json["RequireKey"];
      }
      if (json["RequireOp"] != null) {
         requireOp = json["RequireOp"].AsInt;
      }
      if (json["RequireValue"] != null) {
         requireValue = json["RequireValue"].AsFloat;
      }
   }
}
