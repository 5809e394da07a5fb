/*
 * Tilts this object about x by -0.16667 degrees per second for 600 seconds, about 100 degrees in
 * all.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DayToNight : MonoBehaviour {
	void Start (){
		StartCoroutine(Turn());
	}
	
	IEnumerator Turn (){
		var timer = 0.0f;
		while(timer < 600){
			transform.Rotate(Vector3.right * -0.16667f * Time.deltaTime);
			timer += Time.deltaTime;
			yield return null;
		}
	}

}
