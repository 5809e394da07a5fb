/*
 * Shows a game clock where each real second is one clock minute, and sends DadWins once when it
 * reaches four o'clock. The master client computes the time, and other clients receive it through
 * Photon serialization.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DigitalClock : MonoBehaviour {
	public int hour;
	public int min;
	
	string  convertedTime;
	Text  textComp;

	public GameObject gameStateController;

	float curretTime;
	public float timer;
	bool start;
	bool ended;
	float offset;

	void  Start (){
		textComp = GetComponent<Text>();
	}

	void  Update (){
		if(start){
		if(PhotonNetwork.isMasterClient){
		timer = Time.time - offset;
		}
			// For timer 125.7 this gives min 5 and hour 2, shown as 02:05; hour 0 shows as 12.
			min = (int)(timer % 60);
			hour = (int)(timer / 60 %60);
			if(hour == 0)
				hour = 12;
			convertedTime = hour.ToString("00") + ":" + min.ToString("00");
			if(textComp)
				textComp.text = convertedTime;

			if(hour == 4)
				MomsHome();
		}
	}
	
	public void  StartTime (){
		start = true;
		
		offset = Time.time;
	}
	
	void  MomsHome (){
		if(!ended){
			gameStateController.SendMessage("DadWins");
			ended = true;
		}
	}
	
	void  OnPhotonSerializeView ( PhotonStream stream, PhotonMessageInfo info   ){
		if(stream.isWriting && PhotonNetwork.isMasterClient){
			stream.SendNext(timer);
		}else{
			timer = (float)stream.ReceiveNext() ;
		}
	}
	
}
