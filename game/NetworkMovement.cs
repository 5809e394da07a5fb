/*
 * Smooths a networked object's pose. The owner writes its position and rotation in
 * OnPhotonSerializeView. Every other client reads them into the syncEnd fields, and Update eases
 * the local transform toward those targets each frame. TurnOff pauses that easing so other code
 * can drive the transform, and TurnOn resumes it.
 */
using UnityEngine;

[System.Serializable]
public class NetworkMovement : MonoBehaviour
{
    private bool turnedOff;
    private PhotonView netView;
    private float lastSynchronizationTime;
    private float syncDelay;
    private float syncTime;
    private Vector3 syncStartPosition;
    private Vector3 syncEndPosition;
    private Quaternion syncStartRotation;
    private Quaternion syncEndRotation;

    public NetworkMovement()
    {
        syncStartPosition = Vector3.zero;
        syncEndPosition = Vector3.zero;
        syncStartRotation = Quaternion.identity;
        syncEndRotation = Quaternion.identity;
    }

    public virtual void Start()
    {
        netView = GetComponent<PhotonView>();
    }

    public virtual void Update()
    {
        // Only remote copies follow the stream, because the owner's transform is the source being
        // sent.
        if (!netView.isMine && !turnedOff)
            SyncedMovement();
    }

    public virtual void SyncedMovement()
    {
        syncTime += Time.deltaTime;
        // The Lerp starts from the current pose, not a fixed start, so motion eases out. At 60
        // fps, deltaTime*10 is about 0.17, so each frame covers about a sixth of the remaining
        // gap.
        transform.position = Vector3.Lerp(transform.position, syncEndPosition, Time.deltaTime * 10);
        transform.rotation = Quaternion.Lerp(transform.rotation, syncEndRotation, Time.deltaTime * 15);
    }

    public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        //Sending
        if (stream.isWriting)
        {
            pos = transform.position;
            rot = transform.rotation;
            // Position is written before rotation, and the reading branch depends on that order.
            stream.Serialize(ref pos);
            stream.Serialize(ref rot);
        }
        //Recieving
        else
        {
            // ReceiveNext returns values in the order they were written, which is why the casts go
            // Vector3 first, then Quaternion.
            syncEndPosition = (Vector3)stream.ReceiveNext();
            syncEndRotation = (Quaternion)stream.ReceiveNext();
            syncTime = 0f;
            syncDelay = Time.time - lastSynchronizationTime;
            lastSynchronizationTime = Time.time;

            syncStartPosition = transform.position;
            syncStartRotation = transform.rotation;
        }
    }

    public virtual void TurnOff()
    {
        // While this is set, remote updates still store targets but no longer pull the transform
        // toward them.
        turnedOff = true;
    }

    public virtual void TurnOn()
    {
        turnedOff = false;
    }

    public virtual void Main()
    {
    }
}
