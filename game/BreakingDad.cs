/*
 * Performs a one-time switch of the dad into a broke state. It turns the third material green and,
 * on the owner's client only, announces the reward through the three center objects found in
 * Start. It then retags every "Eat" object as "DadEat" and removes any Fork on them.
 */
using UnityEngine;
[System.Serializable]
public class BreakingDad : MonoBehaviour
{
	public bool broke;
	public SkinnedMeshRenderer dadSkin;
	private GameObject bigAction;
	private GameObject smallAction;
	private GameObject smallerAction;
	public void  Start (){
		//locate objects for rewards
		bigAction = GameObject.Find("CenterBig");
		smallAction = GameObject.Find("CenterSmall");
		smallerAction = GameObject.Find("CenterSmaller");
	}
	public void  MakeSick (){
		//make dad broke
		if(!broke)
		{
			broke = true;
			dadSkin.materials[2].color = Color.green;
			//if its the owner, give the rewards
			if(GetComponent<PhotonView>().isMine)
			{
				bigAction.SendMessage("ActionDone","Chore Completed");
				smallAction.SendMessage("ActionDone","Power up earned: " + "Breaking Dad");
				smallerAction.SendMessage("ActionDone","You can now eat all dangerous objects");
				bigAction.SendMessage("PlaySound",(object)0);
				// Objects are found by tag at call time, so eatables spawned later keep the "Eat"
				// tag.
				GameObject[] eatables = GameObject.FindGameObjectsWithTag("Eat");
				for(int i=0; i<eatables.Length; i++)
				{
					eatables[i].tag = "DadEat";
					Fork f = eatables[i].GetComponent<Fork>();
					if(f)
					Destroy(f);
				}
			}
		}
	}
}
