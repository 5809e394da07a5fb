/*
 * TurnOffRPC, called over the network, deactivates the effect object; held is a plain flag.
 */
using UnityEngine;

public class FireExtinguisher : MonoBehaviour
{
	public bool held;
	public GameObject effect;

	[PunRPC]
	public void TurnOffRPC()
	{
		effect.SetActive(false);
	}
}
