/*
 * Relays one interaction to up to two targets as SendMessage calls, each with an optional string
 * argument. The first target is messaged on all clients by RPC, or only on this client when
 * localSend is set. The second target always goes through the RPC.
 */
using UnityEngine;

public class InteractSendMessage : MonoBehaviour {

	public string msg;
	public GameObject obj;
	public string param; 

	public string msg2;
	public GameObject obj2;
	public string param2; 
	public bool localSend; 

    private PhotonView netView; 

	public void Start () {
        netView = GetComponent<PhotonView>();
	}

    public void Interact(GameObject inputObj)
    {
		if(obj != null && !localSend)
        	netView.RPC("RPCInteract2", PhotonTargets.All); 
		if(obj != null && localSend)
			RPCInteract2 (); 
        if(obj2 != null)
            netView.RPC("RPCInteract3", PhotonTargets.All); 
    }

    [PunRPC]
    public void RPCInteract2()
    {
        // An empty param sends the message with no argument.
        if(param != string.Empty)
            obj.SendMessage(msg, param);
        else
            obj.SendMessage(msg);
    }

    [PunRPC]
    public void RPCInteract3()
    {
        if (param2 != string.Empty)
            obj2.SendMessage(msg2, param2);
        else
            obj2.SendMessage(msg2);
    }
}
