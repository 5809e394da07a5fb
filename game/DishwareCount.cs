/*
 * Counts dishes reported by the dish trigger and completes the chore once the count reaches
 * totalDishes. Completion runs at most once: it toggles the assigned chore slot, rewards the
 * finisher on the dad's client and removes the DishTrigger, so later movement is no longer
 * counted.
 */
using UnityEngine;

[System.Serializable]
public class DishwareCount : MonoBehaviour {
	public int curDishCount;
	public int totalDishes;
	
	public bool isDone;
	
	public GameObject gSC;
	public int choreNumber;
	public bool isChore;
	
	public string smallActionMessage = "Put all the dishes away!";
	
	bool choreStarted;
	
	GameObject bigAction;
	GameObject smallAction;
	GameObject smallerAction;
	PhotonNetworkManager netManager;
	
	void  Start (){
		gSC = GameObject.Find("GameStateController");
		bigAction = GameObject.Find("CenterBig");
		smallAction = GameObject.Find("CenterSmall");
		smallerAction = GameObject.Find("CenterSmaller");
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
	}
	
	void  AddDish ( string choreDoer   ){
		if(!choreStarted){
			if(netManager.isDad){
				bigAction.SendMessage("ActionDone","Chore Started");
				smallAction.SendMessage("ActionDone",smallActionMessage);
				bigAction.SendMessage("PlaySound",(object)0);
				choreStarted = true;
			}
		}
		curDishCount++;
		CheckIfDone(choreDoer);
	}
	
	void  SubtractDish (){
		curDishCount--;
		CheckIfDone(string.Empty);
	}

	/// <summary>
	/// Without this call, isChore stays false and completion toggles no chore slot.
	/// </summary>
	void  StartChore ( int input   ){
		choreNumber = input;
		isChore = true;
	}

	void CheckIfDone ( string choreDoer   ){
		// This is checked after every change, so with totalDishes 0 the first add or removal
		// completes the chore.
		if(curDishCount >= totalDishes){
			if(!isDone){
				isDone = true;
				if(isChore) gSC.SendMessage("ToggleChore", choreNumber);
				if(netManager.isDad){
					// In mode 3 the reward goes to the player who placed the last dish, and only
					// on that player's own client.
					if(GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>().curGameMode == 3){
						var choreDoerObj  = GameObject.Find(choreDoer) ;
						if(choreDoerObj.GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID){
							GameObject.Find(choreDoer).SendMessage("RandomPowerUp");
							GameObject.Find(choreDoer).SendMessage("DisplayComplete");
						}
					}else{
						bigAction.SendMessage("ActionDone","Chore Completed");
						netManager.playerObj.SendMessage("RandomPowerUp");
						bigAction.SendMessage("PlaySound",(object)0);
					}
				}

				Destroy(GetComponent<DishTrigger>());
			}
		}
	}
}
