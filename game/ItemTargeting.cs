/*
 * Each frame this casts a ray from the first child up to reach and keeps the hit object as
 * curTarget. Use then picks exactly one action for that target by priority. The base Awake names
 * and registers the object as a baby, and DadItemTargeting replaces that. Start has the owning
 * client's object broadcast SetOwned to its hierarchy. Right-hand items are held and released by
 * RPCs to all clients, keyed by this object's name.
 */
using UnityEngine;

// What the player looks at and holds; Use and the left item's button come from ActionInput.
public class ItemTargeting : MonoBehaviour
{
	public GameObject curTarget;
	public float reach = 3;
	public GameObject leftItem;
	public GameObject rightItem;

	// Names the player by its view ID, as the code finds players by name, and registers it.
	public virtual void Awake()
	{
		// The "00000" format pads to five digits, so view 1003 gives Baby01003.
		gameObject.name = "Baby" + GetComponent<PhotonView>().viewID.ToString("00000");
		GameObject.Find("GameStateController").GetComponent<GameStateController>().AddBaby(gameObject);
	}

	public void Start()
	{
		if (GetComponent<PhotonView>().isMine)
			gameObject.BroadcastMessage("SetOwned", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Update()
	{
		Transform cam = transform.GetChild(0);
		RaycastHit hit;
		// The ~ inverts the single TriggerOnly bit, so the ray can hit every other layer.
		if (Physics.Raycast(cam.position, cam.forward, out hit, reach, ~(1 << LayerMask.NameToLayer("TriggerOnly"))))
			curTarget = hit.collider.gameObject;
		else
			curTarget = null;
	}

	public void Use()
	{
		// A held right item is always dropped first, so Use never interacts while something is in
		// the right hand.
		if (rightItem)
			DropItem2();
		else if (curTarget && curTarget.GetComponent<LeftHand>())
		{
			curTarget.GetComponent<LeftHand>().Interact(transform);
			curTarget.GetComponent<LeftHand>().Grab();
		}
		else if (curTarget && curTarget.GetComponent<iHoldables>() && this is DadItemTargeting)
		{
			rightItem = curTarget;
			rightItem.GetComponent<PhotonView>().RPC("Hold", PhotonTargets.All, gameObject.name);
		}
		else if (curTarget && curTarget.GetComponent<DadInteract>() && leftItem)
			curTarget.SendMessage("UseInteract", new[] { leftItem.name, gameObject.name });
		else if (curTarget)
			curTarget.SendMessage("Interact", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public void SetLeftItem(string itemName)
	{
		leftItem = GameObject.Find(itemName);
	}

	public void DropLeftItem()
	{
		leftItem.GetComponent<LeftHand>().Drop(Vector3.zero);
		leftItem = null;
	}

	public void DropItem2()
	{
		if (rightItem)
			rightItem.GetComponent<PhotonView>().RPC("Release", PhotonTargets.All);
		rightItem = null;
	}
}
