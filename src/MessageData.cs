/*
 * Holds one message for a friend: its type and an integer payload, set through the constructor.
 */
using UnityEngine;
using SimpleJSON;

using System.Xml.Serialization;

public class MessageData
{
	public string friendId;
    public MessageDataType messageDataType;
    public int data;

    public MessageData(string friendId,MessageDataType  messageDataType, int data){
    	this.friendId = friendId;
    	this.messageDataType = messageDataType;
    	this.data = data;
    }
}
