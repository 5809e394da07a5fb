using UnityEngine;
using System.Collections;

public class InteractRot : MonoBehaviour {

	bool state; 
	Quaternion startRot;
	Quaternion targetRot;
	public Vector3 rotDir; 
	public bool changeTag; 
	public bool bounceBack; 
	float timer; 

	public void Start () {
		startRot = transform.rotation; 
		targetRot = startRot * Quaternion.Euler(rotDir); 	
	}

	/// <summary>
	/// Each call flips the state; a running coroutine going the other way sees the flip and stops
	/// its loop, and the new one carries on from the shared timer.
	/// </summary>
	public IEnumerator RotateObj()
	{
		state = !state; 
		if(state)
		{
			if(changeTag)
				gameObject.tag = "Turn On"; 
			while(timer <= 1 && state == true)
			{
				// timer * 2 reaches the full target at 0.5 seconds; Lerp clamps, so the rest of
				// the second holds the end pose.
				transform.rotation = Quaternion.Lerp(startRot, targetRot, timer * 2); 
				timer += Time.deltaTime; 
				yield return null;  
			}
			// With bounceBack the prop swings straight back shut once fully open, unless a later
			// call already turned it back.
			if(bounceBack == true && state)
				Repeat (); 
		}
		else
		{
			if(changeTag)
				gameObject.tag = "Turn Off"; 
			while(timer >= 0 && state == false)
			{
				transform.rotation = Quaternion.Lerp(startRot, targetRot, timer * 2); 
				timer -= Time.deltaTime; 
				yield return null; 
			}
		}
	}

	//starts the interact
	public void Repeat()
	{
		StartCoroutine(RotateObj()); 
	}
}
