/*
 * Shows one panel of menus at a time. Every switch first deactivates all the panels; CloseMenu
 * also hides this object, and Rematch opens the panel at index rematchMenu.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
	public GameObject[] menus;
	public int rematchMenu;

	public void ChangeToMenu(int input)
	{
		DeactivateAll();
		menus[input].SetActive(true);
	}

	public void DeactivateAll()
	{
		for (int i = 0; i < menus.Length; i++)
			menus[i].SetActive(false);
	}

	public void CloseMenu()
	{
		DeactivateAll();
		gameObject.SetActive(false);
	}

	public void Rematch()
	{
		ChangeToMenu(rematchMenu);
	}
}
