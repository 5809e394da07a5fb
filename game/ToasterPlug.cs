/*
 * Pins the plug to a socket while plugged, pulling the previous rigidbody along, and frees it on a
 * networked interaction or once it is more than 4 units from the toaster.
 */
using UnityEngine;
[System.Serializable]
public class ToasterPlug : MonoBehaviour
{
	public Rigidbody rb;
	public bool isPlugged = false;
	public Transform plugTrans;
	public Rigidbody prevBone;
	public Transform toaster;
	public virtual void  Start (){
		rb = GetComponent<Rigidbody>();
	}

	public virtual void  Interact ( GameObject inputObj  ){
		// Sent to all clients, so every copy of the plug unplugs.
		GetComponent<PhotonView>().RPC("RPCInteract2",PhotonTargets.All);
	}

	[PunRPC]
	public virtual void  RPCInteract2 (){
		UnPlug();
	}

	public virtual void  Update (){
		if (isPlugged){
			transform.position = plugTrans.position + plugTrans.forward * .15f + Vector3.up * 0.071f;
			transform.rotation = plugTrans.rotation *  Quaternion.Euler (-90, 0, 0);
			// Adds the bone-to-plug offset to the bone's velocity every frame, dragging it toward
			// the plug.
			prevBone.velocity += (rb.position - prevBone.position);
			if(Vector3.Distance(transform.position, toaster.position) > 4){
				UnPlug();	
			}
		}
	}

	public virtual void  PlugIn ( Transform input  ){
		plugTrans = input;
		isPlugged = true;
	}

	public virtual void  UnPlug (){
		plugTrans = null;
		isPlugged = false;
	}
}
