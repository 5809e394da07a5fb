/*
 * Toggles a networked screen between two material sets. A local interaction sends an RPC to all
 * clients, and each one flips its own state, swaps the materials, shows or hides the camera
 * object, and retags itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TV : MonoBehaviour
{
	public Material[] normMats;

	public Material[] camMats;

	public PhotonView netView;

	public MeshRenderer rend;

	public bool state;

	public GameObject babyCam;

	public virtual void Start()
	{
		netView = GetComponent<PhotonView>();
		rend = GetComponent<MeshRenderer>();
		// Caches the starting materials so switching off can restore them.
		normMats = rend.materials;
	}

	public virtual void Interact(GameObject inputObj)
	{
		netView.RPC("RPCInteract", PhotonTargets.All);
	}

	[PunRPC]
	public virtual void RPCInteract()
	{
		state = !state;
		if (state)
		{
			rend.materials = camMats;
			babyCam.SetActive(true);
			gameObject.tag = "Turn Off";
		}
		else
		{
			rend.materials = normMats;
			babyCam.SetActive(false);
			gameObject.tag = "Turn On";
		}
	}

	public virtual void Main()
	{
	}
}
