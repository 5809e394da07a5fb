/*
 * Makes an item a networked pickup held in a player's left hand, and passes held state to
 * whichever tool components are attached. Interact broadcasts RPCInteract, which finds the player
 * by name, picks the baby or dad hold point and sends SetLeftItem. A dad can take an item a baby
 * is already holding. RPCGrab parents the item to curHoldPos, so RPCInteract must set that point
 * first. RPCDrop undoes the parenting and frozen physics. Start appends the view ID to the name so
 * that GameObject.Find by name locates this exact item on every client.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeftHand : MonoBehaviour
{

    private Rigidbody rb;

    public Transform babyHoldPos;
    public Transform dadHoldPos;
    public Transform curHoldPos;

    public bool held;

    public PhotonView netView;

    public Collider mainCol;
    public Collider triggerCol;

    /// <summary>
    /// Saved in Start and restored by RPCDrop.
    /// </summary>
    public int startLayer;

    /// <summary>
    /// When true, Start removes the last seven characters of the name. When false, seven characters
    /// are appended first so the removal leaves the name unchanged.
    /// </summary>
    public bool changeName = true;
    public bool addNetID = true; 

    public Material[] seeThroughMats;

    public string[] blockNames;
    public Color[] blockColors;

    public Grenade grenade;
    public Turrent turrent;
    public WaterGun waterGun;
    public Blaster blast;
    public Taser taser;
    public Swinger swinger;
    public BabyRestrainy restrainy;
    public LaserLight laser;
    public FireExtinguisher fireEx; 

    public bool aimable; 
    public DOFHelper dofHelper;
    public Transform lookCam;

    private GameObject actionText; 

    public bool isSkimmer; 
    public bool kineticAtStart; 

    // Use this for initialization
    public void Start()
    { 
        if (aimable)
            dofHelper = GameObject.Find("DOFHelper").GetComponent<DOFHelper>(); 

        actionText = GameObject.Find("ActionText"); 

        if(!changeName)
        	gameObject.name += "1234567";

        rb = GetComponent<Rigidbody>();
        netView = GetComponent<PhotonView>();
        startLayer = gameObject.layer;
        // For example, "Blaster(Clone)" becomes "Blaster", and with view ID 1001 it becomes
        // "Blaster01001".
        gameObject.name = gameObject.name.Substring(0, gameObject.name.Length - 7);
		// Pads the ID to five digits, which RPCInteract strips again for the "took the" text.
		if(addNetID)
	        gameObject.name += netView.viewID.ToString("00000");

        if (kineticAtStart)
            rb.isKinematic = true; 
        
    }

    public void LateUpdate()
    {
        if (held)
        {
            // Pins the item to its hold point every frame while held.
            transform.localPosition = Vector3.zero; 

            if(aimable && lookCam)
            {
                if(!isSkimmer)
                {
                    RaycastHit hit;
                    // Aims the item at whatever the camera ray hits on layers 0, 10, 11, 18, 20,
                    // 24 and 26 within 1000 units. If nothing is hit, the rotation is left as it
                    // was.
                    if(Physics.Raycast(lookCam.position,lookCam.forward, out hit, 1000, 1 << 0 | 1 << 10 | 1 << 11 | 1 << 18 | 1 << 20 | 1 << 24 | 1 << 26))
                        transform.rotation = Quaternion.LookRotation(hit.point - transform.position);
                }
                if(isSkimmer)
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(lookCam.forward), 5 * Time.deltaTime); 
            }
            else
                transform.localRotation = Quaternion.identity; 
        }
        
    }

    public void Interact(Transform input)
    {
        // Attachment only happens through the RPC, so nothing is attached while offline. It runs
        // first: a dad taking a baby's item makes the baby drop it, which clears the flags below.
        if (PhotonNetwork.connected)
            netView.RPC("RPCInteract", PhotonTargets.All, input.gameObject.name);
        if (blast)
        { // Checks if the item is a blast weapon, if so checks if it's held if so, checks if it's a dad so it gets tat, else it just sets it to true for the first time. 
            // Flags are set when the item is free, or when a dad takes it even though it is
            // already held. The Substring requires the player name to have at least three
            // characters.
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
                blast.held = true; 
        }
        if (laser)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
                laser.held = true; 
        }
        if (fireEx)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
                fireEx.held = true;
        }
        if(taser)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
                taser.held = true; 
        }
        if (waterGun)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
                waterGun.held = true; 
        }
        if (swinger)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
                swinger.held = true; 
        }
        if (grenade)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
            {
                grenade.held = true;
                grenade.player = input;
            }
        }
        if (turrent)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
            {
                turrent.held = true;
                turrent.player = input.gameObject;
                turrent.playerStartPos = input;
            }
        }
        if (restrainy)
        {
            if (held == false || input.gameObject.name.Substring(0, 3) == "Dad")
            {
                restrainy.held = true;
                if (input.gameObject.name.Substring(0, 3) == "Dad")
                    restrainy.dadHeld = GameObject.Find(input.name).GetComponent<DadItemTargeting>();
            }
        }
    }

    [PunRPC]
    public IEnumerator RPCInteract(string inputName)
    {
        // The lookup relies on player object names being unique across the scene.
        Transform input = GameObject.Find(inputName).transform;
        print(input.name);

        if (held == false)
        {
            if (aimable)
                lookCam = input.GetChild(0);
            //assigns the hand to the other holds 
            if (input.gameObject.name.Substring(0, 3) == "Bab")
            {
                // The hold point is chosen by player type. The player is then told which item it
                // now holds.
                curHoldPos = input.FindDeepChild("LeftBabyHoldPos");
                input.gameObject.SendMessage("SetLeftItem", transform.gameObject.name);
            }
            else
            {

                curHoldPos = input.FindDeepChild("LeftDadHoldPos");
                input.gameObject.SendMessage("SetLeftItem", transform.gameObject.name);
            }
        }
        else if (input.gameObject.name.Substring(0, 3) == "Dad")
        {
            if (aimable)
                lookCam = GameObject.Find(inputName).transform.GetChild(0);
            // The item is still parented under the baby's hold point, so the root is the baby
            // currently holding it.
            GameObject baby = transform.root.gameObject;

            baby.SendMessage("DropLeftItem");
            // Only the baby's own client shows the message. Substring drops the five-digit view ID
            // from the item name.
            if (baby.GetComponent<PhotonView>().isMine)
                actionText.SendMessage("ActionDone", "Your Daddy took the " + gameObject.name.Substring(0, gameObject.name.Length - 5));
            curHoldPos = input.FindDeepChild("LeftDadHoldPos"); 
            // Waits a frame after the baby's DropLeftItem before the dad is given the item.
            yield return null; 
            
            input.gameObject.SendMessage("SetLeftItem", transform.gameObject.name);
        }

    }

    public void Grab()
    {
        if (PhotonNetwork.connected)
            netView.RPC("RPCGrab", PhotonTargets.All);
    }

    [PunRPC]
    public void RPCGrab()
    {
        // Switched off while held and back on at the end of RPCDrop.
        GetComponent<NetworkMovementRB>().enabled = false; //IF HANG UP LOOK HERE 
        held = true;
        rb.isKinematic = true;
        if (mainCol)
            mainCol.isTrigger = true;
        // Together with isKinematic, this freezes the item so only the parent transform moves it.
        rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ| RigidbodyConstraints.FreezePositionY;
        if (triggerCol)
            triggerCol.enabled = true;
        transform.SetParent(curHoldPos);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Clears tool flags on this client only and switches off the laser and extinguisher on all
    /// clients. It then broadcasts RPCDrop with the drop position.
    /// </summary>
    public void Drop(Vector3 input)
    {
        if (taser)
            taser.held = false;

        if (blast)
            blast.held = false; 

        if (laser)
        {
            laser.held = false;
            laser.GetComponent<PhotonView>().RPC("TurnOffRPC", PhotonTargets.All); 
        }
        
        if (grenade)
        {
            grenade.held = false;
            grenade.player = null;
        }
        if (turrent)
        {
            turrent.held = false;
            // Gives the turret's player back their input. turrent.player must still be set here,
            // and it is cleared right after.
            turrent.player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().haltInput = false;
            turrent.player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().allowTurning = false;
            turrent.player = null;
        }
        if (waterGun)
            waterGun.held = false;
        if (swinger)
            swinger.held = false; 

        if (fireEx)
        {
            fireEx.held = false;
            fireEx.GetComponent<PhotonView>().RPC("TurnOffRPC", PhotonTargets.All); 
        }

        if (restrainy)
        {
            restrainy.held = false;
            restrainy.dadHeld = null; 
        }
        if (PhotonNetwork.connected)
            netView.RPC("RPCDrop", PhotonTargets.All, input);
        
    }

    public void ChangeMaterials()
    {
        GetComponent<Renderer>().materials = seeThroughMats;
    }
    
    [PunRPC]
    public void RPCDrop(Vector3 input)
    {
        // Only the blaster and restrainy flags are cleared on every client. The other tools are
        // cleared only by Drop on the dropping client.
        if (blast)
            blast.held = false;
        if (restrainy)
        {
            restrainy.held = false;
            restrainy.dadHeld = null; 
        }
        rb.constraints = RigidbodyConstraints.None;
        held = false;
        gameObject.layer = startLayer;
        if (mainCol)
            mainCol.isTrigger = false;
        if (triggerCol)
            triggerCol.enabled = false;
        rb.isKinematic = false;
        transform.parent = null;
		// A zero vector means stay where the hand released it. Any other value teleports the item
		// to that point.
		if(input != Vector3.zero)
       	 transform.position = input; 
       
        transform.position = new Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z); //THIS WAS ADDED TO STOP FROM RIGHT HAND BEING mins down at 0.8 when 
     //dropping into floor. 
        GetComponent<NetworkMovementRB>().enabled = true; 
    }

}
