/*
 * Adds amount to the PlayerPrefs total stored under Achievement plus index.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public void AddToAchievement(int index, int amount)
	{
		PlayerPrefs.SetInt("Achievement" + index, PlayerPrefs.GetInt("Achievement" + index) + amount);
	}
}
