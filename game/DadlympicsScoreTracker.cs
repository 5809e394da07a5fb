/*
 * Redraws the board each time UpdateScoreBoard arrives: it copies the controller's dad list, drops
 * destroyed dads, sorts by descending score and writes one name: score line per dad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The Dadlympics score board: the dads by score, leader first.
public class DadlympicsScoreTracker : MonoBehaviour
{
	public List<GameObject> dadObjs = new List<GameObject>();

	public void UpdateScoreBoard()
	{
		dadObjs = new List<GameObject>(GameObject.Find("GameStateController").GetComponent<GameStateController>().dadObjs);
		dadObjs.RemoveAll(dad => dad == null);
		// Comparing b to a gives descending order, so dads with 5, 9 and 2 points are listed as 9,
		// 5, 2.
		dadObjs.Sort((a, b) => b.GetComponent<DadPowerUps>().score.CompareTo(a.GetComponent<DadPowerUps>().score));
		string lines = string.Empty;
		foreach (GameObject dad in dadObjs)
			lines += dad.GetComponent<DadPowerUps>().dadName + ": " + dad.GetComponent<DadPowerUps>().score + "\n";
		GetComponent<Text>().text = lines;
	}
}
