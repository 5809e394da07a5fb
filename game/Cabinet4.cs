/*
 * Runs a networked cabinet door that swings about its local z axis. Interact and the lock helpers
 * check conditions locally, then broadcast Photon RPCs so every client runs the same toggle and
 * swing coroutine. The open and close coroutines share the timer field and end once state flips,
 * so a new toggle reverses the swing from the door's current angle. Each lock call is paired with
 * an RPCInteract, so the door ends closed when locked and open when unlocked.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Cabinet4 : MonoBehaviour {
	
	public bool state;
	public GameObject cabClose;

	public GameObject cabOpen;
	public HingeJoint hinge;
	public PhotonView netView;
	public bool locked;
	public bool dadLocked;
	public PhotonNetworkManager netManager;
	public GameObject actionText;

	public GameObject lockSound;

	public Vector3 rotPoint;
	public Quaternion startRot;
	public Quaternion targetRot;
	public int dir;
	int startDir;
	public int dir2 = 1;
	public bool useX;
	public bool useY;
	public float turnAng = 92;
	/// <summary>
	/// Swing progress shared by both directions. It climbs past 0.55 while opening and falls below
	/// -0.1 while closing, and nothing resets it.
	/// </summary>
	float timer;
	public bool debugIf;
	public bool permaLocked;


	/// <summary>
	/// When set, this cabinet can only be opened while that cabinet is closed; closing this one is
	/// always allowed.
	/// </summary>
	public Cabinet4 dependentC;



	void  Start (){
		netView = GetComponent<PhotonView>();
		
		actionText = GameObject.Find("ActionText");
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
		
		rotPoint  = transform.position;

		if(useY) rotPoint.y -= dir2;
		if(useX) rotPoint.x -= dir2;
		
		startRot = transform.rotation;
		startDir = dir;
	}
	
	void  Interact ( GameObject inputObj  ){
		if(PhotonNetwork.connected && !permaLocked){
			
			// The viewer's position in this cabinet's local space. Its x value decides whether a
			// locked cabinet can still be opened.
			Vector3 loc  = transform.InverseTransformPoint(Camera.main.transform.position);
			if(PhotonNetwork.offlineMode){
				Vector3 nearerCamPos;
				var dadCamPos  = GameObject.Find("DadCam").transform.position;
				var babyCamPos  = GameObject.Find("BabyCam").transform.position;
				
				// Offline there is no single local camera, so the nearer of the two player cameras
				// is used; on a tie the baby camera wins.
				if(Vector3.Distance(dadCamPos, transform.position) >= Vector3.Distance(babyCamPos, transform.position)){
					nearerCamPos = babyCamPos;
				} else {
					nearerCamPos = dadCamPos;
				}
				loc  = transform.InverseTransformPoint(nearerCamPos);
			}
			
			if(dependentC){
				if(!dependentC.state || state){
					// A locked cabinet still opens for a viewer more than 0.15 along local x.
					if(!locked || loc.x > 0.15){
						netView.RPC("RPCInteract",PhotonTargets.All,loc);
					}else{
						actionText.SendMessage("ActionDone","This Cabinet is Locked");
					}
				}else{
					actionText.SendMessage("ActionDone","You can't open this cabinet!");
				}
			}else{
				if(!locked || loc.x > 0.15){
					netView.RPC("RPCInteract",PhotonTargets.All,loc);
				}else{
					actionText.SendMessage("ActionDone","This Cabinet is Locked");
				}
			}
			
		}
	}
	
	[PunRPC] 	IEnumerator RPCInteract ( Vector3 input   )
	{
		if(!permaLocked){
			// State is toggled first, and refused moves flip it back, so every client stays in
			// step.
			state = !state;
			if(state){
				if(!locked || input.x > 0.15){
					if(cabOpen){
						Instantiate(cabOpen, transform.position, transform.rotation);
					}
					gameObject.tag = "Close";
					dir = -startDir;
					// With startDir 1 and turnAng 92, this aims at startRot turned -92 degrees
					// about local z.
					targetRot = startRot * Quaternion.Euler(0,0,turnAng*dir);
					// Lerp clamps its factor at 1, so the door is fully open once timer reaches
					// about 0.33; the rest of the loop holds it there.
					while(!(timer > 0.55) && state){
						transform.rotation = Quaternion.Lerp(startRot, targetRot, timer*3);
						timer += Time.deltaTime;
						yield return null;
					}
				}else{
					actionText.SendMessage("ActionDone","This Cabinet is Locked");
					state = !state;
				}
				
			}else{
				if(!locked){
					gameObject.tag = "Open";
					var snd  = false;
					while(!(timer < -0.1) && !state){
						transform.rotation = Quaternion.Lerp(startRot, targetRot, timer*3);
						timer -= Time.deltaTime;
						if(!(timer >= 0.15) && !snd){
							if(cabClose){
								Instantiate(cabClose, transform.position, transform.rotation);
							}
							snd = true ;
						}
						yield return null;
					}
				}else{
					actionText.SendMessage("ActionDone","This Cabinet is Locked");
					state = !state;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Runs the same swing as RPCInteract but skips every lock and perma-lock check.
	/// </summary>
	[PunRPC] 	public IEnumerator RPCDadInteract ()
	{
		state = !state;
		if(state){
			if(cabOpen){
				Instantiate(cabOpen, transform.position, transform.rotation);
			}
			gameObject.tag = "Close";
			dir = -startDir;
			targetRot = startRot * Quaternion.Euler(0,0,turnAng*dir);
			while(!(timer > 0.55) && state){
				transform.rotation = Quaternion.Lerp(startRot, targetRot, timer*3);
				timer += Time.deltaTime;
				yield return null;
			}
		}else{
			gameObject.tag = "Open";
			var snd  = false;
			while(!(timer < -0.1) && !state){
				transform.rotation = Quaternion.Lerp(startRot, targetRot, timer*3);
				timer -= Time.deltaTime;
				if(!(timer >= 0.15) && !snd){
					if(cabClose){
						Instantiate(cabClose, transform.position, transform.rotation);
					}
					snd = true ;
				}
				yield return null;
			}
		}
	}
	
	public void  DadInteract (){
		netView.RPC("RPCDadInteract",PhotonTargets.All);
	}
	
	void  LockCabinet (){
		// The close is sent before the lock because the close branch refuses to run while locked.
		if(PhotonNetwork.connected){
			if(state){
				var loc  = transform.InverseTransformPoint(Camera.main.transform.position);
				netView.RPC("RPCInteract",PhotonTargets.All,loc);
			}
			netView.RPC("RPCLockCabinet",PhotonTargets.All);
		}
	}

	void  UnlockCabinet (){
		if(PhotonNetwork.connected){
			// The unlock goes first so the following open is not refused by the lock.
			netView.RPC("RPCUnlockCabinet",PhotonTargets.All);
			if(!state){
				var loc  = transform.InverseTransformPoint(Camera.main.transform.position);
				netView.RPC("RPCInteract",PhotonTargets.All,loc);
			}
		}
	}

	/// <summary>
	/// After this RPC, Interact and RPCInteract do nothing, and only RPCDadInteract can still move
	/// the cabinet.
	/// </summary>
	public void  PermaLockCabinet (){
		if(PhotonNetwork.connected){
			if(state){
				var loc  = transform.InverseTransformPoint(Camera.main.transform.position);
				netView.RPC("RPCInteract",PhotonTargets.All,loc);
			}
			netView.RPC("RPCPermaLockCabinet",PhotonTargets.All);
		}
	}
	
	[PunRPC] 	void  RPCUnlockCabinet (){
		if(locked){
			locked = false;
			dadLocked = false;
			// Strips the nine-character " (Locked)" suffix added by the lock RPCs.
			gameObject.name = gameObject.name.Substring(0,gameObject.name.Length - 9);
		}
	}
	
	[PunRPC] 	void  RPCLockCabinet (){
		if(!locked && !dadLocked){
			locked = true;
			dadLocked = true;
			gameObject.name += " (Locked)";
			Instantiate(lockSound, transform.position, transform.rotation);
		}
	}
	
	[PunRPC] 	void  RPCPermaLockCabinet (){
		if(!locked && !dadLocked){
			locked = true;
			dadLocked = true;
			permaLocked = true;
			gameObject.name += " (Locked)";
			Instantiate(lockSound, transform.position, transform.rotation);
		}
	}
	
}
