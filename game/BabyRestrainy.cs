/*
 * Runs a claw item that can clamp onto a baby for a limited time and is then replaced by a broken
 * version. ButtonDown, honoured only while held, either starts ClawGrab or broadcasts an early
 * drop. ClawGrab checks the holding dad's current target: a target whose name starts with "Bab"
 * gets a broadcast grab, a 15 second wait and a broadcast drop, while anything else gets a quick
 * close-and-open snap. The grabbing flag is shared by the three RPC coroutines. RPCClawGrab leaves
 * it set so that only RPCClawDrop reopens the claws, and a drop after a counted use breaks the
 * item.
 */
using UnityEngine;
using System.Collections;

public class BabyRestrainy : MonoBehaviour {

	public Transform leftClaw; 
	public Transform rightClaw; 
	public bool held; 
	public DadItemTargeting dadHeld; 
	public Transform holdPos; 
	public GameObject babyHeld; 
	public int uses; 
	public GameObject brokenObj; 

	/// <summary>
	/// Rest rotations captured in Start. Every claw animation lerps between these and a ±55 degree
	/// Z offset, so Start must run before any RPC arrives.
	/// </summary>
	Quaternion startLeftRot; 
	Quaternion startRightRot;

	/// <summary>
	/// Stops a snap or a grab from starting while another claw animation is running. A grab keeps
	/// it true until RPCClawDrop clears it.
	/// </summary>
	private bool grabbing; 

    private PhotonView netView; 

	public void Start () {
		startLeftRot = leftClaw.localRotation; 
		startRightRot = rightClaw.localRotation; 
        netView = GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ButtonDown()
	{
		// held is set and cleared by the LeftHand on this item. A press with nothing clamped tries
		// a grab, and a press while clamped releases early at the holder's root position.
		if(held)
			if(babyHeld == null)
				StartCoroutine(ClawGrab()); 
			else
                netView.RPC("RPCClawDrop", PhotonTargets.All, transform.root.position);

	}

	public IEnumerator ClawGrab()
	{
		if (dadHeld)
			if (dadHeld.curTarget)
				if (dadHeld.curTarget.name.Substring (0, Mathf.Clamp(dadHeld.curTarget.name.Length,0,3)) == "Bab")
				{
					// babyHeld is set only on the client running ClawGrab, so only that client
					// sends Restrain and Unrestrain.
					babyHeld = dadHeld.curTarget;
                    netView.RPC("RPCClawGrab", PhotonTargets.All);
                    // With no earlier press, the claw releases automatically after 15 seconds.
                    yield return new WaitForSeconds(15); 
					netView.RPC("RPCClawDrop", PhotonTargets.All, transform.root.position); 
				}
				else
                    netView.RPC("RPCClawEffect", PhotonTargets.All);
			else
                netView.RPC("RPCClawEffect", PhotonTargets.All);
		else
            netView.RPC("RPCClawEffect", PhotonTargets.All);
		
	}


    [PunRPC]
    public  IEnumerator RPCClawEffect()
    {
        if (!grabbing)
        {
            grabbing = true;
            float timer = 0;
            // Lerp clamps t to 0..1, so overshooting is harmless. The claws close at deltaTime*20
            // (about 0.05 s) and reopen at deltaTime*10 (about 0.1 s). At 60 fps, timer rises by
            // about 0.33 per frame, so closing takes three frames.
            Quaternion leftTarget = startLeftRot * Quaternion.Euler(0, 0, 55);
            Quaternion rightTarget = startRightRot * Quaternion.Euler(0, 0, -55);
            while (timer < 1)
            {
                leftClaw.localRotation = Quaternion.Lerp(startLeftRot, leftTarget, timer);
                rightClaw.localRotation = Quaternion.Lerp(startRightRot, rightTarget, timer);
                timer += Time.deltaTime * 20;
                yield return null;
            }
            while (timer > 0)
            {
                leftClaw.localRotation = Quaternion.Lerp(startLeftRot, leftTarget, timer);
                rightClaw.localRotation = Quaternion.Lerp(startRightRot, rightTarget, timer);
                timer -= Time.deltaTime * 10;
                yield return null;
            }

            grabbing = false;
        }
    } 

	[PunRPC]
	public  IEnumerator RPCClawGrab()
	{
		if (!grabbing) {
			grabbing = true;
			float timer = 0;
			Quaternion leftTarget = startLeftRot * Quaternion.Euler (0, 0, 55);
			Quaternion rightTarget = startRightRot * Quaternion.Euler (0, 0, -55);
			while (timer < 1) {
				leftClaw.localRotation = Quaternion.Lerp (startLeftRot, leftTarget, timer);
				rightClaw.localRotation = Quaternion.Lerp (startRightRot, rightTarget, timer);
				timer += Time.deltaTime * 20;
				yield return null;
			}
        
			// Counted on every client when the close finishes. Any later drop then breaks the
			// item.
			uses++;
			if (babyHeld)
				babyHeld.SendMessage ("Restrain"); 
        
		}
	}
	
    [PunRPC]
	public  IEnumerator RPCClawDrop(Vector3 input) 
	{
		if (grabbing) {
			// Starts fully closed (timer 1) and opens in about 1/20 s.
			float timer = 1; 
			Quaternion leftTarget = startLeftRot * Quaternion.Euler (0, 0, 55); 
			Quaternion rightTarget = startRightRot * Quaternion.Euler (0, 0, -55); 
			while (timer > 0) {
				leftClaw.localRotation = Quaternion.Lerp (startLeftRot, leftTarget, timer); 
				rightClaw.localRotation = Quaternion.Lerp (startRightRot, rightTarget, timer); 
				timer -= Time.deltaTime * 20; 
				yield return null; 
			}
			if (babyHeld) {
				babyHeld.SendMessage ("Unrestrain", input); 
				babyHeld = null; 
			}
			grabbing = false;
		}
		// Checked even when no grab was active. Each client calls BreakGrabber, and only the owner
		// acts on the resulting RPCDestroy.
		if (uses >= 1)
			BreakGrabber ();
	}

	public void BreakGrabber()
	{ 
        netView.RPC("RPCDestroy", PhotonTargets.All);          
	}

    [PunRPC]
    public void RPCDestroy()
    {
        // Only the owning client spawns the broken prefab and destroys the networked object, so
        // exactly one replacement appears.
        if (netView.isMine)
        {
            PhotonNetwork.Instantiate(brokenObj.name, transform.position, transform.rotation, 0);
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
