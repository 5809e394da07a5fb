using UnityEngine;
[System.Serializable]
public class DadInteract : MonoBehaviour
{
	public AudioSource aud;
	public PhotonView netView;
	public void  Start (){
		netView = GetComponent<PhotonView>();
	}
	public void  UseInteract ( string[] input  ){
		//send interact that was performed
		//play stab sound if that was it
		if(PhotonNetwork.connected)
		netView.RPC("RPCUseInteract",PhotonTargets.All,input[0],input[1]);
	}
	//RPCs here vvv
	[PunRPC]
	public void  RPCUseInteract ( string input1 , string input2  ){
		// Drops the last five characters, so "Knife" plus five characters matches. Names shorter
		// than five characters make Substring throw.
		if(input1.Substring(0,input1.Length-5) == "Knife")
		{
			aud.Play();
			gameObject.SendMessage("Stabbed");
		}
	}
}
