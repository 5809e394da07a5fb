/*
 * Keeps up to ten pieces of meat that are inside this trigger, and starts or stops their cooking
 * as CanCook switches the heat. Meat that enters a hot area starts cooking at once, and meat that
 * leaves always stops.
 */
using UnityEngine;

[System.Serializable]
public class CookingArea : MonoBehaviour {
	public GameObject[] meatInPan;
	
	public bool canCook;
	public bool isGrill;
	public bool choreStarted;
	
	public GameObject cookChore;
	
	void  Start (){
		meatInPan = new GameObject[10];
	}
	
	void  Update (){
		
	}
	
	void  CanCook ( bool input   ){
		canCook = input;
		if(input){
			StartCooking();
		}else{
			StopAllCooking();
		}
	}
	
	void  OnTriggerEnter ( Collider col   ){
		// Matches by name prefix, which Cookable.ChangeName keeps as "Rare " and "Well-Done ".
		if(col.gameObject.name.StartsWith("Raw") || col.gameObject.name.StartsWith("Rare") || col.gameObject.name.StartsWith("Well-")){
			AddMeat(col.gameObject);
			if(canCook)
				StartCooking();
		}
	}
	
	void  OnTriggerExit ( Collider col   ){
		if(col.gameObject.name.StartsWith("Raw") || col.gameObject.name.StartsWith("Rare") || col.gameObject.name.StartsWith("Well-"))
			RemoveMeat(col.gameObject);
	}
	
	/// <summary>
	/// Sends StartCooking to every slot, so meat that is already cooking gets it again each time
	/// new meat enters a hot area.
	/// </summary>
	void  StartCooking (){
		for(var i  = 0 ;i < 10 ;i++){
			if(meatInPan[i])
				meatInPan[i].SendMessage("StartCooking");
		}
	}
	
	void  StopAllCooking (){
		for(var i  = 0 ;i < 10 ;i++){
			if(meatInPan[i])
				meatInPan[i].SendMessage("StopCooking");
		}
	}
	
	void  RemoveMeat ( GameObject input   ){
		for(var i  = 0 ;i < 10 ;i++){
			if(meatInPan[i] == input){
				meatInPan[i].SendMessage("StopCooking");
				meatInPan[i] = null ;
				break ;
			}
		}
	}
	
	/// <summary>
	/// Fills the first empty slot; with all ten full, the meat is not tracked. A grill starts its
	/// chore when the first meat is added.
	/// </summary>
	void  AddMeat ( GameObject input   ){
		for(var i  = 0 ;i < 10 ;i++){
			if(meatInPan[i] == null){
				if(isGrill && !choreStarted){
					cookChore.SendMessage("StartChore");
					choreStarted = true;
					print("blerg");
				}
				meatInPan[i] = input ;
				break ;
			}
		}
	}
	
}
