/*
 * Counts the objects left in the pool for a skimming chore. AddDish and SubtractDish, sent by
 * PoolTrigger, adjust the count, and each then calls CheckIfDone. The first removal on the dad's
 * client announces the chore start. Once the count reaches zero, the chore is marked done. It is
 * reported to the game state controller if StartChore assigned it, rewarded on the dad's client,
 * and the PoolTrigger is removed so no further counts arrive.
 */
using UnityEngine;

[System.Serializable]
public class PoolChore : MonoBehaviour {

	public int curPoolObjCount;
	public int totalObjsForComplete;
	public bool isDone;
	public GameObject gSC;
	public int choreNumber;
	public bool isChore;
	public string smallActionMessage = "Skim the pool!";
	private bool choreStarted;
	private GameObject bigAction;
	private GameObject smallAction;
	private GameObject smallerAction;
	private PhotonNetworkManager netManager;
	
	// Use this for initialization
	void Start () {
		gSC = GameObject.Find("GameStateController");
		bigAction = GameObject.Find("CenterBig");
		smallAction = GameObject.Find("CenterSmall");
		smallerAction = GameObject.Find("CenterSmaller");
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
	}
	
	void AddDish ()
	{
		curPoolObjCount++;
		CheckIfDone(null);
		
	}
	
	void SubtractDish (string choreDoer)
	{
		// choreStarted limits the start announcement to the first removal.
		if (!choreStarted && netManager.isDad) {
			bigAction.SendMessage("ActionDone", "Chore Started");
			smallAction.SendMessage("ActionDone", smallActionMessage);
			bigAction.SendMessage("PlaySound",(object)0);
			choreStarted = true;
		}
		curPoolObjCount--;
		CheckIfDone(choreDoer);
		
	}
	
	void StartChore (int input)
	{
		choreNumber = input;
		isChore = true;
	}
	
	void CheckIfDone (string choreDoer)
	{
	
		// isDone latches, so a count that falls below zero or is checked again does not complete
		// the chore twice.
		if (curPoolObjCount <= 0 && !isDone)
		{
			isDone = true;
			// choreNumber, set by StartChore, tells the controller which chore to toggle.
			if (isChore) gSC.SendMessage("ToggleChore", choreNumber);
			
			if (netManager.isDad){
				if (GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>().curGameMode == 3)
				{
					bigAction.SendMessage("ActionDone", "Chore Completed");
					bigAction.SendMessage("PlaySound",(object)0);
					GameObject choreDoerObj = GameObject.Find(choreDoer);
					// In mode 3 the reward goes only to the client that owns the doer, if there is
					// one; other modes reward the local player object.
					if (choreDoerObj && choreDoerObj.GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
						GameObject.Find(choreDoer).SendMessage("RandomPowerUp");
				}
				else
				{
					bigAction.SendMessage("ActionDone", "Chore Completed");
					netManager.playerObj.SendMessage("RandomPowerUp");
					bigAction.SendMessage("PlaySound",(object)0);
				}
			}
			Destroy(GetComponent<PoolTrigger>());
		}
	}
}
