using UnityEngine;
using UnityEngine.UI;

// A lobby's list of player names, one a line.
public class PlayerNames : MonoBehaviour
{
	public void AddBaby(string playerName, PhotonPlayer player)
	{
		GetComponent<Text>().text += playerName + "\n";
	}

	public void AddDaddy(string playerName, PhotonPlayer player)
	{
		GetComponent<Text>().text += playerName + "\n";
	}
}
