using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HGCountdown : MonoBehaviour
{
	// Shows 3, 2, 1 a second apart; then the master client has the Hungry Games items spawned.
	public IEnumerator Countdown()
	{
		Text text = GetComponent<Text>();
		for (int i = 3; i > 0; i--)
		{
			text.text = i.ToString();
			yield return new WaitForSeconds(1);
		}
		text.text = string.Empty;
		if (PhotonNetwork.isMasterClient)
			GameObject.Find("NetworkManager").SendMessage("SpawnHGObjects");
	}
}
