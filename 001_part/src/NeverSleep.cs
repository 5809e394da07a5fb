using UnityEngine;
[System.Serializable]
public class NeverSleep : MonoBehaviour
{
	public virtual void  Start (){
		// A low threshold means the body sleeps only at near-zero energy.
		GetComponent<Rigidbody>().sleepThreshold = 0.01f;
	}
}
