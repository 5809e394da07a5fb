/*
 * Every frame, casts a ray of laserLength along the trap's forward axis and calls LaserCook on the
 * first collider hit if it has BabyStats.
 */
using UnityEngine;

[System.Serializable]
public class LaserTrap : MonoBehaviour {

	public GameObject laserEffect;
	public float laserLength;
	public PhotonView netView;
	
	// Use this for initialization
	void Start () {
		laserEffect.SetActive(true);
		netView = GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		
		Debug.DrawRay(transform.position, transform.forward * laserLength, Color.green);
		// The mask keeps every layer except TriggerOnly, so trigger volumes on that layer do not
		// block the beam.
		if (Physics.Raycast(transform.position, transform.forward, out hit, laserLength, ~(1 << LayerMask.NameToLayer("TriggerOnly"))))
		{
			if (hit.collider.gameObject.GetComponent<BabyStats>())
			{
				Debug.Log("hit");
				hit.collider.gameObject.GetComponent<BabyStats>().LaserCook();
			}
		}	
	}
}
