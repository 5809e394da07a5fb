/*
 * A one-shot trap: the first BabyStats player to enter has Trap called on their controller, and
 * the trap then destroys itself.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

[System.Serializable]
public class StunTrap : MonoBehaviour {

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.GetComponent<BabyStats>())
		{
			other.gameObject.GetComponent<FirstPersonController>().Trap();
			Destroy(this.gameObject);
		}
	}
}
