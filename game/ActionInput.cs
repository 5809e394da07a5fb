/*
 * Reads one player's axes and buttons each frame and writes them into whichever of that player's
 * scripts are set, skipping any field left empty.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

// Hands one player's input to the parts of its player that PhotonNetworkManager gives it.
public class ActionInput : MonoBehaviour
{
	public FirstPersonController myPlayer;
	public DadItemTargeting dadItem;
	public ItemTargeting babyItem;
	public Crouch dadCrouch;
	public DadAnimator dadAnim;
	public BabyAnimator babyAnim;
	public InGameMenuHelper igmh;
	public InGameMenuHelper igmh2;
	public DeathCam deathCam;
	public bool useKeyboardOnly;
	public string joystickNum = "1";

	// Axes Horizontal, Vertical and buttons Run, Crouch, Prone, Menu, Use, Item; + joystickNum unless useKeyboardOnly.
	void Update()
	{
		string n = useKeyboardOnly ? string.Empty : joystickNum;
		float x = Input.GetAxis("Horizontal" + n);
		float y = Input.GetAxis("Vertical" + n);
		bool run = Input.GetButton("Run" + n);
		bool prone = Input.GetButton("Prone" + n);
		BabyStats stats = myPlayer ? myPlayer.GetComponent<BabyStats>() : null;
		// While the player's BabyStats reports cooking, the axes and run flag are not written, so
		// the controller keeps its last values rather than dropping to zero.
		if (myPlayer && !(stats && stats.cooking))
		{
			myPlayer.xAxis = x;
			myPlayer.yAxis = y;
			myPlayer.runButton = run;
		}
		if (dadAnim)
		{
			dadAnim.xAxis = x;
			dadAnim.yAxis = y;
			dadAnim.runButton = run;
			dadAnim.proneButton = prone;
		}
		if (dadCrouch)
		{
			dadCrouch.crouchButton = Input.GetButton("Crouch" + n);
			dadCrouch.proneButton = prone;
		}
		bool menu = Input.GetButtonDown("Menu" + n);
		// Both menu helpers get the same press, true only in the frame the button goes down.
		if (igmh)
			igmh.menuButton = menu;
		if (igmh2)
			igmh2.menuButton = menu;
		// The dad's targeting wins when both are set.
		ItemTargeting targeting = dadItem ? dadItem : babyItem;
		if (targeting)
		{
			if (Input.GetButtonDown("Use" + n))
				targeting.Use();
			// Item presses reach the held left item as ButtonDown; nothing happens when there is
			// no item or no receiver.
			if (Input.GetButtonDown("Item" + n) && targeting.leftItem)
				targeting.leftItem.SendMessage("ButtonDown", SendMessageOptions.DontRequireReceiver);
		}
	}
}
