/*
 * Sets the Animator's moving, running and prone bools from public input fields each frame, with
 * these fields streamed from the writer to other clients through Photon.
 */
using UnityEngine;
[System.Serializable]
public class DadAnimator : MonoBehaviour
{
	private Animator anim;
	public bool  isOwner;
	public float  xAxis;
	public float  yAxis;
	public bool  useButton;
	public bool  runButton;
	public bool  proneButton;
	private float syncHorAxis;
	private float syncVerAxis;
	private bool  syncUse;
	private bool  syncRun;
	private bool  syncProne;
	public void  Start (){
		anim = GetComponent<Animator>();
	}
	public void  Update (){
		GetControls();
		// Movement counts only past a 0.1 dead zone on either axis.
		if(Mathf.Abs(yAxis) > 0.1f || Mathf.Abs(xAxis) > 0.1f)
		anim.SetBool("isMoving",true);
		else
		anim.SetBool("isMoving",false);
		if(runButton)
		anim.SetBool("isRunning",true);
		else
		anim.SetBool("isRunning",false);
		if(proneButton)
		anim.SetBool("isProne",true);
		else
		anim.SetBool("isProne",false);
	}
	public void  ToggleOwner (){
		isOwner = !isOwner;
	}
	public void  GetControls (){
	}
	public void  OnPhotonSerializeView ( PhotonStream stream , PhotonMessageInfo info  ){
		//send animation intel to all clients
		if(stream.isWriting)
		{
			// The read side must match this order: x, y, use, run, prone.
			syncHorAxis = xAxis;
			syncVerAxis = yAxis;
			syncUse = useButton;
			syncRun = runButton;
			syncProne = proneButton;
			stream.SendNext(syncHorAxis);
			stream.SendNext(syncVerAxis);
			stream.SendNext(syncUse);
			stream.SendNext(syncRun);
			stream.SendNext(syncProne);
		}
		else
		{
			xAxis = (float)(stream.ReceiveNext());
			yAxis = (float)(stream.ReceiveNext());
			useButton = (bool)(stream.ReceiveNext());
			runButton = (bool)(stream.ReceiveNext());
			proneButton = (bool)(stream.ReceiveNext());
		}
	}
}
