/*
 * Once StartTime is called, turns the minute hand 6 degrees and the hour hand 0.5 degrees per
 * second, a 12 to 1 ratio.
 */
using UnityEngine;

[System.Serializable]
public class ClockVisual : MonoBehaviour {
	public Transform sHand;
	public Transform mHand;
	public Transform hHand;
	
	void  Start (){
	}
	
	public bool started;
	public void  StartTime (){
		started = true;
	}
	
	void  Update (){
		if(started){
			mHand.Rotate(transform.forward, Time.deltaTime * 6);
			hHand.Rotate(transform.forward, Time.deltaTime / 2);
		}
	}
}
