/*
 * A slippery floor patch. When a player with BabyStats enters, it slides them to the farther of
 * its two child endpoints over two seconds, turning them to face the travel direction, then shocks
 * them and spawns an explosion. The endpoints are the first two children, read in Start, so the
 * object needs at least two children in that order.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;

[System.Serializable]
public class SlipperyFloor : MonoBehaviour {
	
	public Transform endpoint1;
	public Transform endpoint2;
	public GameObject explosion;

	// Use this for initialization
	void Start () {
		endpoint1 = transform.GetChild(0);
		endpoint2 = transform.GetChild(1);
	}
	
	void OnTriggerEnter (Collider other)
	{
		// The Rigidbody is removed on the first trigger contact with any collider, not only
		// players.
		Destroy(GetComponent<Rigidbody>());
		if (other.gameObject.GetComponent<BabyStats>())
		{
			if (Vector3.Distance(other.transform.position, endpoint1.position) < Vector3.Distance(other.transform.position, endpoint2.position))
			{
				other.gameObject.GetComponent<FirstPersonController>().blasted = -1;
				StartCoroutine(LerpToEndPoint(other.transform, endpoint2));
			}
			else if (Vector3.Distance(other.transform.position, endpoint1.position) > Vector3.Distance(other.transform.position, endpoint2.position))
			{
				other.gameObject.GetComponent<FirstPersonController>().blasted = -1;
				StartCoroutine(LerpToEndPoint(other.transform, endpoint1));
			}
			else
			{
				// At equal distances the player slides toward endpoint1.
				other.gameObject.GetComponent<FirstPersonController>().blasted = -1;
				StartCoroutine(LerpToEndPoint(other.transform, endpoint1));
			}
				
		}
	}
	
	IEnumerator LerpToEndPoint (Transform baby, Transform endpoint)
	{
		Vector3 startPos = baby.position;
		Vector3 dir = endpoint.position - startPos;
		// Zeroing y keeps the target facing level, so the rotation only turns the player about the
		// vertical axis.
		dir.y = 0;
		Quaternion startRot = baby.rotation;
		Quaternion endRot = Quaternion.LookRotation(dir);
		float timeOrig = 2;
		float timer = 0;
		while (timer < timeOrig)
		{
			// blasted is set to -1 on every frame of the slide, not only on entry.
			baby.gameObject.GetComponent<FirstPersonController>().blasted = -1;
			baby.position = Vector3.Lerp(startPos, endpoint.position, timer/timeOrig);
			baby.rotation = Quaternion.Lerp(startRot, endRot, timer/timeOrig);
			timer += Time.deltaTime;
			yield return new WaitForSeconds(0);
		}
		baby.gameObject.GetComponent<FirstPersonController>().isOwner = true;
		StartCoroutine(baby.gameObject.GetComponent<BabyStats>().Shocked());
		Instantiate(explosion, transform.position, transform.rotation);
	}
}
