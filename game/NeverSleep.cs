using UnityEngine;
[System.Serializable]
public class NeverSleep : MonoBehaviour
{
	public virtual void  Start (){
		// With no threshold the body never falls asleep.
		GetComponent<Rigidbody>().sleepThreshold = 0f;
	}
}
