using UnityEngine;

// A right-hand item: who holds it now, who held it last and who gets the chore credit.
public class iHoldables : MonoBehaviour
{
	public string holding = string.Empty;
	public string lastHolder = string.Empty;
	public string choreDoer = string.Empty;

	public void SetChoreDoer(string input)
	{
		choreDoer = input;
	}

	// The holder carries it in front of its camera until Release.
	[PunRPC]
	public void Hold(string holder)
	{
		holding = holder;
		lastHolder = holder;
		transform.SetParent(GameObject.Find(holder).transform.GetChild(0));
		GetComponent<Rigidbody>().isKinematic = true;
	}

	[PunRPC]
	public void Release()
	{
		holding = string.Empty;
		transform.SetParent(null);
		GetComponent<Rigidbody>().isKinematic = false;
	}
}
