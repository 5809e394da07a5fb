/*
 * Deactivates every object in objsToHide as soon as this component wakes.
 */
using UnityEngine;

[System.Serializable]
public class HideObjects : MonoBehaviour {

	public GameObject[] objsToHide;

	void Awake()
	{
		for (int i = 0; i < objsToHide.Length; i++)
		{
			objsToHide[i].SetActive(false);
		}
	}
}
