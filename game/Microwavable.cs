/*
 * Adds up the seconds cooked across all CookedFor calls.
 */
using UnityEngine;

public class Microwavable : MonoBehaviour
{
	public int cookedTime;

	public void CookedFor(int seconds)
	{
		cookedTime += seconds;
	}
}
