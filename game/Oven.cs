/*
 * Interact flips state, sends CanCook with the new state to the burner, and then turns the knob
 * from its current rotation to 90 degrees about Z from its start rotation, or back to the start.
 * LockKnob makes later calls do nothing.
 */
using UnityEngine;
using System.Collections;

// An oven knob: turns its burner's CookingArea on and off.
public class Oven : MonoBehaviour
{
	public bool state;
	public bool locked;
	public GameObject burner;
	private Quaternion startRot;

	void Start()
	{
		startRot = transform.localRotation;
	}

	public IEnumerator Interact(GameObject inputObj)
	{
		if (!locked)
		{
			state = !state;
			burner.SendMessage("CanCook", state);
			Quaternion from = transform.localRotation;
			Quaternion to = state ? startRot * Quaternion.Euler(0, 0, 90) : startRot;
			// The timer reaches 1 after 0.25 s, about 15 frames at 60 fps; the line after the loop
			// snaps the knob exactly to the target.
			for (float timer = 0; timer < 1; timer += Time.deltaTime * 4)
			{
				transform.localRotation = Quaternion.Lerp(from, to, timer);
				yield return null;
			}
			transform.localRotation = to;
		}
	}

	public void LockKnob()
	{
		locked = true;
	}
}
