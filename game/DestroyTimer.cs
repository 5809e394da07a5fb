/*
 * Counts timeToDestroy down each frame, then spawns the optional afterSound and destroys this
 * object; a value of zero or less destroys it during Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DestroyTimer : MonoBehaviour {
	public float timeToDestroy;
	public GameObject afterSound;
	
	void  Start (){
		StartCoroutine(DestroyTime());
	}
	
	IEnumerator  DestroyTime (){
		while(timeToDestroy > 0){
			timeToDestroy -= Time.deltaTime;
			yield return null;
		}
		if(afterSound)
			Instantiate(afterSound,transform.position,Quaternion.identity);
			
		Destroy(gameObject);
	}
}
