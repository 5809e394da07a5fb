/*
 * Switches a first-person CharacterController between standing, crouching and prone by changing
 * its height, center and camera offset. The owner reads crouchButton and proneButton, and the
 * pressed state is streamed to other clients through Photon. When both are released, an upward
 * sphere cast checks the headroom before standing.
 */
using UnityEngine;
[System.Serializable]
public class Crouch : MonoBehaviour
{
	public Transform crouchBone;
	public float crouchHeight;
	public float proneHeight;
	public float proneDis;
	public Transform cam;
	public bool btnDown;
	public bool btn2Down;
	public bool owned;
	public CharacterController charCont;
	public UnityStandardAssets.Characters.FirstPerson.FirstPersonController charContScript;
	/// <summary>
	/// Captured in Start as the standing camera reference that every pose offsets from.
	/// </summary>
	private float camStartY;
	private float camStartZ;
	public bool crouchButton;
	public bool proneButton;
	public void  Start (){
		camStartY = cam.localPosition.y;
		camStartZ = cam.localPosition.z;
		charCont = GetComponent<CharacterController>();
		charContScript = charCont.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
	}
	public void  Update (){
		// Under haltInput the last button state keeps applying.
		if(!charContScript.haltInput)
		GetControls();
		// Crouch takes priority when both buttons are held.
		if(btnDown)
		{
			Vector3 v3 = cam.localPosition;
			v3.y = camStartY + crouchHeight;
			cam.localPosition = v3;
			charCont.height = 1.4f;
			charCont.center = new Vector3(0,-0.6f,-0.28f);
		}
		else if(btn2Down == true)
		{
			Vector3 v3 = cam.localPosition;
			v3.y = camStartY + proneHeight;
			v3.z = camStartZ + proneDis;
			cam.localPosition = v3;
			charCont.height = 1f;
			// The center eases toward the prone offset instead of snapping.
			charCont.center = Vector3.Lerp(charCont.center,new Vector3(0,-0.8f,0.9f),Time.deltaTime*15);
		}
		else if(btnDown == false && btn2Down == false)
		{
			RaycastHit hit;
			// The mask is inverted so the cast ignores layers 27 and 29 and hits everything else.
			// Only one height block can run in a frame, so it is inverted once.
			int mask = 1 << 27 | 1 << 29;
			// Prone needs more than 1.8 of clearance to stand and crouch needs 1.4. If the cast
			// hits nothing within 1000, neither branch changes the pose.
			if(charCont.height == 1f)
			{
				mask = ~ mask;
				if(Physics.SphereCast(transform.position,0.3f,Vector3.up,out hit,1000,mask))
				{
					//checking all three heights, finding the one that fits
					if(hit.distance > 1.8f)
					{
						charCont.height = 2.8f;
						charCont.center = new Vector3(0,0.1f,-0.28f);
						cam.localPosition = new Vector3(cam.localPosition.x,camStartY,camStartZ);
					}
					else
					{
						Vector3 v3 = cam.localPosition;
						v3.y = camStartY + proneHeight;
						v3.z = camStartZ + proneDis;
						cam.localPosition = v3;
					}
				}
			}
			if(charCont.height == 1.4f)
			{
				mask = ~mask;
				if(Physics.SphereCast(transform.position,0.3f,Vector3.up,out hit,1000,mask))
				{
					//checking all three heights, finding the one that fits
					if(hit.distance > 1.4f)
					{
						charCont.height = 2.8f;
						charCont.center = new Vector3(0,0.1f,-0.28f);
						cam.localPosition = new Vector3(cam.localPosition.x,camStartY,camStartZ);
					}
					else
					{
						Vector3 v3 = cam.localPosition;
						v3.y = camStartY + crouchHeight;
						cam.localPosition = v3;
					}
				}
			}
		}
	}
	public void  LateUpdate (){
		// Runs after animation so the bone offset overrides the animated pose.
		if(btnDown)
		{
			Vector3 v3 = crouchBone.localPosition;
			v3.z = crouchHeight;
			crouchBone.localPosition = v3;
		}
	}
	public void  GetControls (){
		// Only the owner copies input; other clients get btnDown and btn2Down from the stream.
		if(owned)
		{
			btnDown = crouchButton;
			btn2Down = proneButton;
		}
	}
	public void  SetOwned (){
		owned = true;
	}
	public void  OnPhotonSerializeView ( PhotonStream stream , PhotonMessageInfo info  ){
		//send animation intel to all clients
		GetControls();
		if(stream.isWriting)
		{
			bool  crouchButtonHere = btnDown;
			bool  proneButtonHere = btn2Down;
			stream.Serialize(ref crouchButtonHere);
			stream.Serialize(ref proneButtonHere);
		}
		else
		{
			btnDown = (bool)(stream.ReceiveNext());
			btn2Down = (bool)(stream.ReceiveNext());
		}
	}
}
