/*
 * A held melee weapon swings through an RPC on every client. It spins about its parent for a
 * quarter second while LeftHand's held flag is cleared. During the swing, a trigger contact with a
 * BabyStats player other than the wielder's root sends Sworded or Hammered, depending on the
 * weapon's name prefix.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Swinger : MonoBehaviour {

	public bool held;
	public PhotonView netView;
	public bool swinging;
	// Use this for initialization
	
	void Start () {
		netView = GetComponent<PhotonView>();
	}
	
	void ButtonDown()
	{
		// swinging blocks a new swing request until the current one finishes.
		if (held && !swinging)
		{
			netView.RPC("SwingWeapon", PhotonTargets.All, new object[0]);
		}
	}
		
	[PunRPC]
	IEnumerator SwingWeapon ()
	{
		swinging = true;
		GetComponent<LeftHand>().held = false;
		float timer = 0;
		while (timer < 0.25f)
		{
			timer += Time.deltaTime;
			// At -450 degrees per second for 0.25 s, the weapon turns about 112 degrees.
			transform.RotateAround(transform.parent.position, transform.forward, -450 * Time.deltaTime);
			yield return new WaitForSeconds(0);
		}
		
		GetComponent<LeftHand>().held = true;
		swinging = false;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (held && swinging)
		if (other.gameObject.GetComponent<BabyStats>())
		{
			if (other.gameObject == transform.root.gameObject)
				return;
			Debug.Log("hit");
			Debug.Log(gameObject.name.Substring(0, Mathf.Min(14, gameObject.name.Length)));
			if (gameObject.name.StartsWith("sword of light"))
			{
				Debug.Log("sword");
				other.gameObject.SendMessage("Sworded");
			}
			else if (gameObject.name.StartsWith("hammer"))
			{
				Debug.Log("hammer");
				other.gameObject.SendMessage("Hammered");
			}
		}
	}
}
