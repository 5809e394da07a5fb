using UnityEngine;

public class SplitscreenHelper : MonoBehaviour
{
	public int playNum;

	// Player 0 gets the top half of the screen, player 1 the bottom half.
	public void UseSplitScreen(int input)
	{
		playNum = input;
		if (input == 0)
			GetComponent<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
		else
			GetComponent<Camera>().rect = new Rect(0, 0, 1, 0.5f);
	}
}
