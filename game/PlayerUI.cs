using UnityEngine;
using UnityEngine.UI;

// A player's half of the split-screen UI, drawn on that player's camera.
public class PlayerUI : MonoBehaviour
{
	public void UseSplitUI()
	{
		GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
	}

	public void UpdateCanvas(Camera cam)
	{
		GetComponent<Canvas>().worldCamera = cam;
	}
}
