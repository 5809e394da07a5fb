using UnityEngine;
using UnityEngine.UI;

// One entry of the room list; its button calls Join.
public class GameJoiner : MonoBehaviour
{
	public Text nameText;
	public Color chosenColor = Color.green;
	public string roomName;
	public bool isPrivate;

	public void SetName(string input)
	{
		roomName = input;
		nameText.text = input;
	}

	// A private room's name ends in 12 characters made from its password, which are not shown.
	public void SetPrivateName(string input)
	{
		roomName = input;
		nameText.text = input.Substring(0, input.Length - 12);
	}

	public void IsPrivate()
	{
		isPrivate = true;
	}

	public void SetColor()
	{
		nameText.color = chosenColor;
	}

	public void Join()
	{
		PhotonNetworkManager netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
		if (isPrivate)
		{
			netManager.ChangeJoinGameName(roomName);
			netManager.TurnOnJoinPrivate();
			netManager.RefreshPrivateList();
		}
		else
			netManager.JoinServer(roomName);
	}
}
