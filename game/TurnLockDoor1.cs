/*
 * Drives a lock knob for a door two levels up. Interact sends the door's Locked or Unlocked RPC to
 * every client. Each Update, the knob's rotation and tag are set from the door's locked flag.
 */
using UnityEngine;

[System.Serializable]
public class TurnLockDoor1 : MonoBehaviour
{
    private PhotonView netView;
    private PhotonView door;
    private Door doorScript;
    private Quaternion startRot;
    private Quaternion targRot;

    public virtual void Start()
    {
        netView = GetComponent<PhotonView>();
        door = transform.parent.parent.GetComponent<PhotonView>();
        // Expects the door two levels up the hierarchy, with both a PhotonView and Door.
        doorScript = transform.parent.parent.GetComponent<Door>();
        startRot = transform.rotation;
        // The locked pose is the starting rotation turned 90 degrees about the knob's local z
        // axis.
        targRot = startRot * Quaternion.Euler(0, 0, 90);
    }

    public virtual void Update()
    {
        Rotate();
        // An unlocked door tags the knob "Turn On", and a locked door tags it "Turn Off".
        gameObject.tag = !doorScript.locked ? "Turn On" : "Turn Off";
    }

    public virtual void Interact()
    {
        // The RPC sent is the opposite of the current locked state.
        door.RPC(!doorScript.locked ? "Locked" : "Unlocked", PhotonTargets.All);
    }

    public virtual void Rotate()
    {
        // Only 0 or 1 is ever passed to Lerp, so the knob jumps between poses.
        transform.rotation = Quaternion.Lerp(startRot, targRot, !doorScript.locked ? 0 : 1);
    }

    public virtual void Main()
    {
    }
}
