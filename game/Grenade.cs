/*
 * A held grenade is thrown over the network: the holder's button press drops it from the hand and
 * sends an RPC, so every client launches it along the thrower's camera direction. About one second
 * later, each client spawns the explosion effect. It then swaps the solid collider for the poison
 * trigger, freezes the body and starts a countdown that destroys it after six seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Grenade : MonoBehaviour {

	public GameObject explosiveEffect;
	public Transform player;
	public bool held;
	public PhotonView netView;
	public Rigidbody rb;
	public BoxCollider mainCollider;
	public BoxCollider poisonCol;
	public bool beginCount;
	public float counter;
	
	// Use this for initialization
	void Start () {
		netView = GetComponent<PhotonView>();
		if (poisonCol)
			poisonCol.enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
		if (beginCount)
			counter += Time.deltaTime;
		if (counter >= 6)
			Destroy(gameObject);
	}
	
	void ButtonDown()
	{
		if (held)
		{
			held = false;
			Debug.Log("throwing grenade");
			player.gameObject.SendMessage("DropLeftItem");
			// The direction comes from the thrower's camera and travels as the RPC argument, so
			// all clients apply the same impulse.
			netView.RPC("ThrowGrenade", PhotonTargets.All, Camera.main.transform.forward);
		}
	}
	
	[PunRPC]
	IEnumerator ThrowGrenade (Vector3 dir)
	{
		GetComponent<Rigidbody>().AddForce(dir * 10, ForceMode.Impulse);
		GetComponent<LeftHand>().enabled = false;
		float timer = 1;
		while (timer > 0)
		{
			timer -= Time.deltaTime;
			yield return new WaitForSeconds(0);
		}
		Instantiate(explosiveEffect, transform.position, Quaternion.identity);
		if (poisonCol)
			poisonCol.enabled=true;
		mainCollider.enabled = false;
		rb.isKinematic=true;
		beginCount=true;
	}
	
	void OnTriggerStay (Collider other)
	{
		if (poisonCol.enabled)
		{
			if (other.gameObject.GetComponent<BabyStats>())
				other.gameObject.GetComponent<BabyStats>().PoisonBaby();
		}
	}
}
