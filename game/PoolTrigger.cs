/*
 * Watches the pool volume for the objects in poolObjs and reports each entry and exit to
 * triggerHolder as AddDish or SubtractDish. It also scores the player credited for the object. An
 * object re-entering costs its recorded chore doer a point, and one leaving earns a point for its
 * last holder, or for the player carrying the skimmer. Scores change only on the client whose
 * local player ID matches the credited player's PhotonView owner.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PoolTrigger : MonoBehaviour {

	public GameObject triggerHolder;
	public List<GameObject> poolObjs;
	public int layerNum = 18;
	public int layerNum2;
	

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		Debug.Log("enter");
		if (poolObjs.Contains(other.gameObject))
		{
			triggerHolder.SendMessage("AddDish");
			string holder = other.gameObject.GetComponent<iHoldables>().choreDoer;
			// An empty choreDoer means no one was credited when the object left, so no point is
			// taken back.
			if (holder != string.Empty && GameObject.Find(holder).GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
				GameObject.Find(holder).GetComponent<DadPowerUps>().ChangeScore(-1);
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		Debug.Log (GameObject.Find("Pool Skimmer00365").transform.root.gameObject.name);
		Debug.Log("exit");
		if (poolObjs.Contains(other.gameObject))
		{
			string oldHolder = other.gameObject.GetComponent<iHoldables>().lastHolder;
			GameObject newOwner = null;
			if (other.gameObject.GetComponent<iHoldables>().holding == string.Empty)
			{
				// If no one holds the object and the skimmer is parented under a player, credit
				// goes to that root player; an object drifting out alone is counted out with no doer.
				if (GameObject.Find("Pool Skimmer00365").transform.root.gameObject != GameObject.Find("Pool Skimmer00365"))
				{
					oldHolder = GameObject.Find("Pool Skimmer00365").transform.root.gameObject.name;
					newOwner = GameObject.Find(oldHolder);
					if (newOwner.GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
						GameObject.Find(GameObject.Find("Pool Skimmer00365").transform.root.gameObject.name).GetComponent<DadPowerUps>().ChangeScore(1);
					// Recording the doer lets a later re-entry take the point back from the same
					// player.
					other.gameObject.GetComponent<iHoldables>().SetChoreDoer(oldHolder);
					triggerHolder.SendMessage("SubtractDish", oldHolder);
				}
				else
				{
					other.gameObject.GetComponent<iHoldables>().SetChoreDoer(string.Empty);
					triggerHolder.SendMessage("SubtractDish", string.Empty);
				}
			}
			else
			{
				// While the object is held, lastHolder is the player credited with removing it.
				newOwner = GameObject.Find(oldHolder);
				if (newOwner.GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
					newOwner.GetComponent<DadPowerUps>().ChangeScore(1);
				other.gameObject.GetComponent<iHoldables>().SetChoreDoer(oldHolder);
				triggerHolder.SendMessage("SubtractDish", oldHolder);
			}
		}
	}
}
