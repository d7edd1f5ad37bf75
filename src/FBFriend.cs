/*
 * Holds a friend's id, name and picture URL, read from fields of a JSON node.
 */
using UnityEngine;
using SimpleJSON;

public class FBFriend {
    public string id;
    public string name;
    public string pictureURL;

    public FBFriend(JSONNode data) {
        id = (string)data["id"];
        name = (string)data["name"];
        pictureURL = (string)data["picture"]["data"]["url"];
    }
}
