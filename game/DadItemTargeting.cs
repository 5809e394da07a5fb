/*
 * Dad version of the targeting: Awake names the object Dad plus its view ID and registers it as a
 * dad instead of a baby, and Update sets sawBaby once a target's name starts with Bab.
 */
using UnityEngine;

public class DadItemTargeting : ItemTargeting
{
	public bool sawBaby;

	public override void Awake()
	{
		gameObject.name = "Dad" + GetComponent<PhotonView>().viewID.ToString("00000");
		GameObject.Find("GameStateController").GetComponent<GameStateController>().AddDad(gameObject);
	}

	public override void Update()
	{
		base.Update();
		if (curTarget && curTarget.name.StartsWith("Bab"))
			sawBaby = true;
	}
}
