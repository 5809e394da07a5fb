/*
 * The first rigidbody to enter permanently locks the linked cabinet. It runs the knob's Interact
 * if its state is false, locks the knob and then removes this trigger object.
 */
using UnityEngine;

[System.Serializable]
public class TriggerCabinet : MonoBehaviour {

	public Cabinet4 cabinetToTrigger;
	public Oven knobToTrigger;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.GetComponent<Rigidbody>())
		{
			cabinetToTrigger.PermaLockCabinet();
			if (!knobToTrigger.state)
				StartCoroutine(knobToTrigger.Interact(this.gameObject));
			knobToTrigger.LockKnob();
			Destroy(gameObject);
		}
	}
}
