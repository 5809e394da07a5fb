/*
 * Keeps a dad's running score and name, and after each change sends UpdateScoreBoard to the object
 * named AllScores so the board is redrawn. SetName is a PunRPC so every client can receive the
 * name. RandomPowerUp writes a random entry into the power-up text, and the other methods send
 * short ActionDone messages to named center text objects.
 */
using UnityEngine;
using UnityEngine.UI;

// The dad's score, name and power-ups.
public class DadPowerUps : MonoBehaviour
{
	public int score;
	public string dadName;
	public string[] powerUps;
	public Text powerUpText;

	void Start()
	{
		// Only the owning client looks up the shared text, and only if UseSplitUI has not already
		// set one.
		if (GetComponent<PhotonView>().isMine && powerUpText == null)
			powerUpText = GameObject.Find("PowerUpText").GetComponent<Text>();
	}

	public void UseSplitUI(string player)
	{
		powerUpText = GameObject.Find("PowerUpText" + player).GetComponent<Text>();
	}

	public void ChangeScore(int input)
	{
		score += input;
		GameObject.Find("AllScores").SendMessage("UpdateScoreBoard");
	}

	[PunRPC]
	public void SetName(string input)
	{
		dadName = input;
		GameObject.Find("AllScores").SendMessage("UpdateScoreBoard");
	}

	public void RandomPowerUp()
	{
		// Random.Range with ints excludes its upper bound, so with 3 entries the index is 0, 1 or
		// 2.
		string powerUp = powerUps[Random.Range(0, powerUps.Length)];
		powerUpText.text = powerUp;
		GameObject.Find("CenterSmall").SendMessage("ActionDone", "Power up earned: " + powerUp);
	}

	public void DisplayComplete()
	{
		GameObject.Find("CenterBig").SendMessage("ActionDone", "Chore Completed");
		// The cast keeps SendMessage(string, object); a bare literal 0 converts to
		// SendMessageOptions and would pick that overload instead.
		GameObject.Find("CenterBig").SendMessage("PlaySound", (object)0);
	}

	public void MasterCook()
	{
		GameObject.Find("CenterSmaller").SendMessage("ActionDone", "Master Cook!");
	}

	public void Stabbed()
	{
		if (GetComponent<PhotonView>().isMine)
			GameObject.Find("CenterSmall").SendMessage("ActionDone", "You have been stabbed!");
	}
}
