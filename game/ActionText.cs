/*
 * Shows a message for showTime seconds and plays clips from sounds on the object's AudioSource;
 * ActionDone must run as a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ActionText : MonoBehaviour
{
	public float showTime = 3;
	public AudioClip[] sounds;

	public IEnumerator ActionDone(string input)
	{
		Text text = GetComponent<Text>();
		text.text = input;
		yield return new WaitForSeconds(showTime);
		// A newer message keeps its own time.
		if (text.text == input)
			text.text = string.Empty;
	}

	public void PlaySound(int input)
	{
		GetComponent<AudioSource>().PlayOneShot(sounds[input]);
	}
}
