/*
 * Announces the cooking chore's start and completion, but only on the dad's client and each at
 * most once. On completion it gives a power-up when the cook is locally owned and toggles this
 * object's slot in the game state controller's chore list.
 */
using UnityEngine;

[System.Serializable]
public class CookingChore : MonoBehaviour {
	public bool choreStarted;
	public bool choreCompleted;
	
	GameObject bigAction;
	GameObject smallAction;
	PhotonNetworkManager netManager;
	
	void  Start (){
		bigAction = GameObject.Find("CenterBig");
		smallAction = GameObject.Find("CenterSmall");
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
	}
	
	void  StartChore (){
		if(netManager.isDad){
			if(!choreStarted){
				bigAction.SendMessage("ActionDone","Chore Started");
				smallAction.SendMessage("ActionDone","Cooking for Baby!");
				bigAction.SendMessage("PlaySound",(object)0);
				choreStarted = true;
			}
		}
	}
	
	void  ChoreCompleted ( GameObject chorePerson   ){
		if(netManager.isDad){
			if(!choreCompleted){
				if(chorePerson.GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
					chorePerson.SendMessage("RandomPowerUp");
				bigAction.SendMessage("ActionDone","Chore Completed");
				bigAction.SendMessage("PlaySound",(object)0);
				GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>().playerObj.SendMessage("MasterCook");
				// IndexOf returns -1 when this object is not among the chore objects, and then no
				// slot is toggled.
				var slot = System.Array.IndexOf(GameObject.Find("GameStateController").GetComponent<GameStateController>().choreObjects, gameObject);
				if(slot >= 0) GameObject.Find("GameStateController").SendMessage("ToggleChore", slot);
				choreCompleted = true;
			}
		}
	}
}
