/*
 * Runs a networked door that swings about its local z axis. Interact broadcasts RPCInteract with
 * the viewer's local position, and each client picks the swing direction from that side, so the
 * door opens away from the user unless oneWay is set. The open and close coroutines share timer
 * and end once state flips, so a new toggle reverses the swing smoothly.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Door : MonoBehaviour {
	
	public bool state;
	public PhotonView netView;
	public bool locked;
	
	public bool oneWay;
	
	public GameObject actionText;

	public GameObject openSound;
	public GameObject closeSound;
	
	public Vector3 rotPoint;
	public Quaternion startRot;
	public Quaternion targetRot;
	public int dir;
	int startDir;
	public int dir2 = 1;
	public bool useX;
	public bool useY;
	public float doorTurn = 92;
	float timer;
	
	public OcclusionPortal occPortal;
	
	
	void  Start (){
		netView = GetComponent<PhotonView>();
		
		actionText = GameObject.Find("ActionText");
		
		rotPoint  = transform.position;
		
		if(useY)
			rotPoint.y -= dir2;
		if(useX)
			rotPoint.x -= dir2;
		
		startRot = transform.rotation;
		startDir = dir;
		
		// The suffix marks the locked state in the name, and Unlocked removes it.
		if(locked)
			gameObject.name += " (Locked)";
	}
	
	void  Interact ( GameObject inputObj  ){
		if(PhotonNetwork.connected && !locked){
			
			Vector3 loc  = transform.InverseTransformPoint(Camera.main.transform.position);
			if(PhotonNetwork.offlineMode){
				Vector3 nearerCamPos;
				var dadCamPos  = GameObject.Find("DadCam").transform.position;
				var babyCamPos  = GameObject.Find("BabyCam").transform.position;
				
				if(Vector3.Distance(dadCamPos, transform.position) >= Vector3.Distance(babyCamPos, transform.position)){
					nearerCamPos = babyCamPos;
				} else {
					nearerCamPos = dadCamPos;
				}
				loc  = transform.InverseTransformPoint(nearerCamPos);
			}
			
			netView.RPC("RPCInteract",PhotonTargets.All,loc);
		}else{
			actionText.SendMessage("ActionDone","This Door is Locked");
		}
	}
	
	[PunRPC] 	IEnumerator RPCInteract ( Vector3 input   )
	{
		if(!locked){
			state = !state;
			if(state){
				if(!oneWay){
					// A viewer at negative local x keeps startDir; any other position reverses it.
					if(input.x < 0){
						dir = startDir;
					}else{
						dir = -startDir;
					}
				}else{
					dir = -startDir;
				}
				
				gameObject.tag = "Close";
				targetRot = startRot * Quaternion.Euler(0,0,doorTurn*dir);
				while(!(timer > 0.6) && state){
					if(occPortal)
						occPortal.open = true;
					// With factor timer*2, the door is fully open at timer 0.5, and Lerp clamps
					// beyond that.
					transform.rotation = Quaternion.Lerp(startRot, targetRot, timer*2);
					timer += Time.deltaTime;
					yield return null;
				}
			}else{
				gameObject.tag = "Open";
				while(!(timer < -0.1) && !state){
					transform.rotation = Quaternion.Lerp(startRot, targetRot, timer*2);
					timer -= Time.deltaTime;
					yield return null;
				}
				// The occlusion portal closes only when the door has fully returned, not when
				// reopening cut the close short.
				if(timer <= 0)
					if(occPortal)
						occPortal.open = false;
			}
		}
	}
	
	[PunRPC] 	void  Locked (){
		if(!locked){
			locked = true;
			gameObject.name += " (Locked)";
		}
	}

	[PunRPC] 	void  Unlocked (){
		if(locked){
			locked = false;
			gameObject.name = gameObject.name.Substring(0,gameObject.name.Length - " (Locked)".Length);
		}
	}
	
}
