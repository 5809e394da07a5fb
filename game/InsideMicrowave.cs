/*
 * Keeps track of Microwavable objects inside the microwave's trigger and forwards the cook time to
 * them. Trigger enter and exit add objects to the items array and clear them from it. AddTo reuses
 * the first empty slot or grows the array by one. CookEnded sends "CookedFor" with the time to
 * every non-null entry. On the dad's client, the first object whose name starts with "Pill" also
 * triggers a one-time chore announcement.
 */
using UnityEngine;

public class InsideMicrowave : MonoBehaviour {

	public GameObject [] items;
	/// <summary>
	/// Ensures the chore messages and sound fire at most once.
	/// </summary>
	bool choreStarted;

	GameObject bigAction;
	GameObject smallAction;

    private PhotonNetworkManager netManager; 

	public void Start () {
		bigAction = GameObject.Find ("CenterBig");
		smallAction = GameObject.Find ("CenterSmall");
        netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>(); 
	}

    public void OnTriggerEnter(Collider other)
    {
		if(other.gameObject.GetComponent<Microwavable>() != null)
			AddTo(other.gameObject); 
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<Microwavable>() != null)
			Remove(other.gameObject); 
    }

	public void AddTo(GameObject input)
	{
		for(int i = 0; i < items.Length; i++)
		{ 

			if(items[i] == null)
			{
				items[i] = input; 
				if(!choreStarted){ 
					// The length check keeps Substring(0,4) in range. An object named exactly
					// "Pill" does not count.
					if(input.name.Length > 4){ 
						if(netManager.isDad){ 
							if(input.name.Substring(0,4) == "Pill"){ 
								bigAction.SendMessage("ActionDone", "Chore Started"); 
								smallAction.SendMessage("ActionDone", "Nuke that pill!"); 
								bigAction.SendMessage ("PlaySound", (object)0); 
								choreStarted = true; 
							}
						}
					}
				}
				return; 
			}
		}
		// With three full slots the new array has length 4. CopyTo fills indices 0–2, and input
		// stays at index 3.
		GameObject[] newItems = new GameObject[items.Length + 1]; 
		newItems[items.Length] = input;
		items.CopyTo(newItems, 0); 
		items = newItems; 
		if(!choreStarted){ 
			if(input.name.Length > 4){ 
				if(netManager.isDad){ 
					if(input.name.Substring(0,4) == "Pill"){ 
						bigAction.SendMessage("ActionDone", "Chore Started"); 
						smallAction.SendMessage("ActionDone", "Nuke that pill!"); 
						bigAction.SendMessage ("PlaySound", (object)0);
						choreStarted = true; 
					}
				}
			}
		}
	}

	public void Remove(GameObject input)
	{
		for(int i = 0; i < items.Length; i++)
		{
			if(items[i] == input)
			{
				// Clears only the first matching slot, leaving it null for AddTo to reuse.
				items[i] = null; 
				break; 
			}
		}
	}

	public void CookEnded(int cookTime)
	{
		for(int i = 0; i < items.Length; i++)
		{
			if(items[i] != null)
				items[i].SendMessage("CookedFor" , cookTime); 
		}
	} 
}
