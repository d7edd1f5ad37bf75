/*
 * Builds one announcement record from a JSON node, copying each of Id, Name, Attachment and Link
 * only when that key is present.
 */
using UnityEngine;
using SimpleJSON;

public class AnnouncementConfig {
	public int id;
	public string name;
	public string attachmentUrl;
	public string link;

	public AnnouncementConfig(JSONNode json){
		if(json["Id"] != null) id = json["Id"].AsInt;
		if(json["Name"] != null) name = (string)json["Name"];
		if(json["Attachment"] != null) attachmentUrl = (string)json["Attachment"];
		if(json["Link"] != null) link = (string)json["Link"];
	}
}
