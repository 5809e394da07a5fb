/*
 * Plays a button-press animation on every client. Interact broadcasts an RPC to all players,
 * including the sender. Each receiver runs a coroutine that plays the sound, slides the button
 * toward pressPos and back, and holds inUse while it runs.
 */
using UnityEngine;

[System.Serializable]
public class MicrowaveButton : MonoBehaviour
{
    public PhotonView netView;
    public Vector3 dir;
    private bool inUse;
    private AudioSource aud;
    private Vector3 startPos;
    private Vector3 pressPos;

    public MicrowaveButton()
    {
        dir = new Vector3(0, 0, 1);
    }

    public virtual void Start()
    {
        netView = GetComponent<PhotonView>();
        aud = GetComponent<AudioSource>();
        startPos = transform.position;
        // The press point is 0.01 units against dir, so the default dir of (0,0,1) moves the
        // button 0.01 along -z.
        pressPos = transform.position - dir * 0.01f;
    }

    public virtual void Interact(GameObject inputObj)
    {
        // inUse is only set when the RPC arrives, so a second click sent before then is not
        // blocked.
        if (!inUse)
            netView.RPC("RPCInteract", PhotonTargets.All);
    }

    [PunRPC]
    public virtual void RPCInteract()
    {
        StartCoroutine(BtnMove());
    }

    public virtual System.Collections.IEnumerator BtnMove()
    {
        inUse = true;
        aud.Play();
        float timer = 0;
        while (timer < 1)
        {
            transform.position = Vector3.Lerp(startPos, pressPos, timer);
            // At a rate of 15 per second, each direction takes about 1/15 s. Lerp clamps t, so
            // when timer overshoots past 1 the button stays at pressPos.
            timer += Time.deltaTime * 15;
            yield return null;
        }
        while (timer > 0)
        {
            transform.position = Vector3.Lerp(startPos, pressPos, timer);
            timer -= Time.deltaTime * 15;
            yield return null;
        }
        inUse = false;
    }

    public virtual void Main()
    {
    }
}
