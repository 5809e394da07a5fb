/*
 * Tracks a piece of meat's cooking progress while cooking is switched on by StartCooking, tinting
 * its material toward cookColor and renaming it by doneness. When progress reaches 1, it finishes
 * once: it becomes food, credits the last holder and sends ChoreCompleted to the oven. Progress
 * and the cooking flag are synced over Photon.
 */
using UnityEngine;

[System.Serializable]
public class Cookable : MonoBehaviour {
	public Color cookColor;
	private Color startCol ;
	public bool cooking;
	private MeshRenderer mesh;
	public string meatName = "Steak";
	public float cookTime;
	
	public bool doneCooking;
	public GameObject sizzleSound;
	public AchievementManager achievementManager;
	void  Start (){
		achievementManager = GameObject.Find("AchievementManager").GetComponent<AchievementManager>();
		mesh = GetComponent<MeshRenderer>();
		startCol = mesh.material.color;
	}
	
	void  Update (){
		if(cooking && !doneCooking){
			// Dividing by 8 makes progress reach 1 after eight seconds of cooking.
			cookTime += Time.deltaTime / 8;
			if(cookTime < 1)
				mesh.material.color = Color.Lerp(startCol, cookColor, cookTime);
			else{
				ChangeName("Well-Done ");
				doneCooking = true;
				DoneCooking();
			}
		}
	}
	
	void  StartCooking (){
		cooking = true;
		Instantiate(sizzleSound, transform.position, transform.rotation);
		
		if(!doneCooking)
			ChangeName("Rare ");
	}
	
	void  StopCooking (){
		cooking = false;
	}
	
	void  DoneCooking (){
		gameObject.tag = "Food";
		// Any current holder is made to drop the meat before its holdable component is removed.
		if(gameObject.GetComponent<iHoldables>().holding != string.Empty)
			GameObject.Find(gameObject.GetComponent<iHoldables>().holding).SendMessage("DropItem2");
		var cookName  = gameObject.GetComponent<iHoldables>().lastHolder ;
		var cook  = GameObject.Find(cookName) ;
		if(cook.GetComponent<PhotonView>().owner.ID == PhotonNetwork.player.ID)
			cook.GetComponent<DadPowerUps>().ChangeScore(1);
		Destroy(gameObject.GetComponent<iHoldables>());
		Destroy(gameObject.GetComponent<MakeSick>());
		if(gameObject.GetComponent<Fork>())
			gameObject.GetComponent<Fork>().enabled = true;
		GameObject.Find("Oven").SendMessage("ChoreCompleted",cook);
		achievementManager.AddToAchievement(0,1);
	}
	
	void  ChangeName ( string input   ){
		// Keeps the last five characters of the current name and puts the new prefix and meatName
		// in front of them.
		gameObject.name = input + meatName + gameObject.name.Substring(gameObject.name.Length - 5,5);
	}
	
	void  OnPhotonSerializeView ( PhotonStream stream, PhotonMessageInfo info   ){
		if(stream.isWriting){
			// The write order must match the read order below, cookTime first and then cooking.
			stream.Serialize(ref cookTime);
			stream.Serialize(ref cooking);
		}else{
			cookTime = (float)stream.ReceiveNext();
			cooking = (bool)stream.ReceiveNext();
		}
	}
}
