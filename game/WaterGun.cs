/*
 * A water gun that toggles on all clients through RPCs. While on, it spends waterAmount as seconds
 * of spray and pushes and sickens the BabyStats player its forward ray hits. With the default of
 * 10, it sprays for ten seconds in total across all uses; after that TurnOnRPC refuses to restart
 * it. Skimmer instances ignore both RPCs.
 */
using UnityEngine;

[System.Serializable]
public class WaterGun : MonoBehaviour {

	public bool held;
	public GameObject waterEffect;
	public float waterLength;
	public bool isOn;
	public float waterAmount = 10;
	public PhotonView netView;
	public bool isSkimmer;
	
	// Use this for initialization
	void Start () {
		netView = GetComponent<PhotonView>();
		waterEffect.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (isOn && waterAmount > 0)
		{
			waterAmount -= Time.deltaTime;
			if (waterAmount <= 0)
			{
				// Running dry calls ButtonDown, which sends TurnOffRPC while the gun is held and
				// its effect is active.
				ButtonDown();
			}
			RaycastHit hit;
			
			Debug.DrawRay(transform.position, transform.forward * waterLength, Color.green);
			if (Physics.Raycast(transform.position, transform.forward, out hit, waterLength, ~(1 << LayerMask.NameToLayer("TriggerOnly"))))
			{
				Debug.Log("hit but no baby");
				if (hit.collider.gameObject.GetComponent<BabyStats>())
				{
					// The ray skips the wielder's own root object, so the gun never pushes its
					// holder.
					if (hit.collider.gameObject == transform.root.gameObject)
						return;
					Debug.Log("hit baby");
					hit.collider.gameObject.GetComponent<ImpactReceiver>().AddImpact(transform.forward, 5);
					hit.collider.gameObject.GetComponent<BabyStats>().sickness += Time.deltaTime;
				}
			}	
		}
	}
	
	void ButtonDown()
	{
		if (held)
		{
			if (waterEffect.activeSelf)
				netView.RPC("TurnOffRPC", PhotonTargets.All, new object[0]);
			else
				netView.RPC("TurnOnRPC", PhotonTargets.All, new object[0]);
		}
	}
	
	[PunRPC]
	void TurnOnRPC ()
	{
		if (!isSkimmer)
		if (waterAmount > 0)
		{
			waterEffect.SetActive(true);
			isOn = true;
		}
	}
	
	[PunRPC]
	void TurnOffRPC ()
	{
		if (!isSkimmer)
		{
		waterEffect.SetActive(false);
		isOn = false;
		}
	}
}
