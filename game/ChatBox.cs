/*
 * Appends each chat message, received as an RPC, as a "sender: message" line, and can clear them
 * all.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatBox : MonoBehaviour
{
	[PunRPC]
	public void SendRPCChat(string sender, string message)
	{
		GetComponent<Text>().text += sender + ": " + message + "\n";
	}

	public void ClearChatBox()
	{
		GetComponent<Text>().text = string.Empty;
	}
}
