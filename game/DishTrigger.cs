/*
 * Reports dishware entering and leaving this trigger to triggerHolder as AddDish and SubtractDish,
 * counting only objects on either of the two configured layers. In game mode 3 it also tracks who
 * placed each dish: the last holder is recorded as the chore doer and gains a point on entry, then
 * loses it when the dish leaves. Each score change is made only on the client that owns that
 * player.
 */
using UnityEngine;

[System.Serializable]
public class DishTrigger : MonoBehaviour {
	public GameObject triggerHolder;
	public int layerNum = 18;
	public int layerNum2;

	void  Start (){
		
	}
	
	void  OnTriggerEnter ( Collider other   ){
		if(GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>().curGameMode == 3){

			string hold  = null ;
			if(other.GetComponent<iHoldables>())
				hold = other.gameObject.GetComponent<iHoldables>().lastHolder;
			
			// In mode 3, a holdable with an empty lastHolder adds no dish, while an object with no
			// holdable counts without a doer.
			if(hold != null){
				if(hold != string.Empty){
					if(GameObject.Find(hold).GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
						if(other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2)
							GameObject.Find(hold).GetComponent<DadPowerUps>().ChangeScore(1);
					if(other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2){
						triggerHolder.SendMessage("AddDish",hold);
						// The recorded doer, not whoever holds the dish later, is the one charged
						// when the dish leaves.
						other.gameObject.GetComponent<iHoldables>().SetChoreDoer(hold);
					}
				}
			}else{
				if(other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2){
					triggerHolder.SendMessage("AddDish",string.Empty);
				}
			}
			
		}else{
			if(other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2)
				triggerHolder.SendMessage("AddDish",string.Empty);
		}
	}
	
	void  OnTriggerExit ( Collider other   ){

		if(GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>().curGameMode == 3){
			// An object with no iHoldables (a player) has no doer.
			var doer = string.Empty;
			if(other.GetComponent<iHoldables>())
				doer = other.gameObject.GetComponent<iHoldables>().choreDoer;
			if(other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2)
				triggerHolder.SendMessage("SubtractDish");
			if(doer != string.Empty)
				if(GameObject.Find(doer).GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
					if(other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2)
						GameObject.Find(doer).GetComponent<DadPowerUps>().ChangeScore(-1);
		}else{
			if(other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2)
				triggerHolder.SendMessage("SubtractDish");
		}
	}
}
