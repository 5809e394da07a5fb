/*
 * Tracks a networked player's three harm meters (sickness, drownness and heat), advancing them
 * each frame from the sick, cooking and drowning flags, coroutines and damage RPCs. Each frame it
 * tints the body, health bar and bloom by whichever meter is largest, and calls Dead once a meter
 * passes 100 (heat also below -100). Damage entry points like PunchBaby send PunRPCs to all
 * clients, and OnPhotonSerializeView streams the three meters so observers take the writer's
 * values. Start must have found the network, achievement and game-state objects before Update
 * runs, since Update uses them unchecked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Characters.FirstPerson;
[System.Serializable]
public class BabyStats : MonoBehaviour
{
	/// <summary>
	/// Grows by sicknessFactor per second while sick and by fixed amounts from hits; over 100
	/// triggers Dead.
	/// </summary>
	public float sickness;
	public float drownness;
	/// <summary>
	/// Signed: positive values burn, negative values freeze, and death comes past +100 or -100.
	/// </summary>
	public float heat;
	public bool sick;
	public bool cooking;
	public bool drowning;
	public Renderer babyRend;
	public Color healthyColor;
	public Color sickColor;
	public Color burntColor;
	public Color drownColor;
	public Color freezeColor;
	public Color startColor;
	public Color gasolineColor;
	public Bloom bloomEffect;
	public GameObject sizzleSound;
	public GameObject mainCam;
	public GameObject deathCam;
	public FirstPersonController controlScript;
	public GameObject babyModel;
	public GameObject soSad;
	public GameObject smokeEffect;
	public GameObject headBone;
	public bool dead;
	/// <summary>
	/// Added to by MakeSick and reset to 1 by MakeHealthy.
	/// </summary>
	public float sicknessFactor;
	public GameObject gameStateController;
	public Image healthObj;
	public Color healthyCol;
	public Color dyingCol;
	public GameObject fireStuff;
	public AudioSource yellSound;
	public bool isGasoline;
	/// <summary>
	/// Holds the live sizzle sound so CookingOn, GasolineClean and FireOff can destroy it before a
	/// new one is made.
	/// </summary>
	public GameObject tempSiz;
	//Achiement manager
	public AchievementManager achievementManager;
	public PhotonNetworkManager netManager;
	public bool hasFloaty;
	public bool flattened;
	/// <summary>
	/// Counts seconds since HammeredRPC squashed the y scale to 0.25; at 1 second Update sets y
	/// back to 0.75.
	/// </summary>
	public float flattenedTimer;
	public void  Start (){
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
		achievementManager = GameObject.Find("AchievementManager").GetComponent<AchievementManager>();
		gameStateController = GameObject.Find("GameStateController");
		// Only the owning client binds the shared bar, and only when UseSplitUI has not already
		// assigned one.
		if(GetComponent<PhotonView>().isMine && healthObj == null)
		{
			healthObj = GameObject.Find("HealthObj").GetComponent<Image>();
			healthObj.enabled = true;
		}
		// Kept so GasolineClean and FireOff can restore healthyColor after ToggleGasoline swaps it
		// for gasolineColor.
		startColor = babyRend.material.color;
	}
	public void  UseSplitUI ( string player  ){
		// The player string is appended to the object name, e.g. "2" finds "HealthObj2".
		healthObj = GameObject.Find("HealthObj" + player).GetComponent<Image>();
		healthObj.enabled = true;
	}
	public void  Update (){
		if(flattened)
		{
			flattenedTimer += Time.deltaTime;
		}
		if(flattenedTimer >= 1)
		{
			flattened = false;
			flattenedTimer = 0;
			transform.localScale = new Vector3(transform.localScale.x,0.75f,transform.localScale.z);
		}
		if(sick)
		sickness += sicknessFactor * Time.deltaTime;
		if(cooking)
		{
			// From 0, heat reaches 100 in about 13.3 s of cooking, while the controller is forced
			// to run forward at full energy.
			heat += 7.5f * Time.deltaTime;
			controlScript.energy = 1;
			controlScript.yAxis = 1;
			controlScript.runButton = true;
		}
		else
		{
			// Out of the fire, heat is pushed back toward zero at 40 per second from either sign.
			if(heat > 0)
			heat -= Time.deltaTime*40;
			if(heat < 0)
			heat += Time.deltaTime*40;
		}
		if(drowning)
		drownness += 6 * Time.deltaTime;
		else
		{
			if(drownness > 0)
			drownness -= Time.deltaTime*40;
		}
		// A floaty holds the body at y = 0 while in water.
		if(hasFloaty&&drowning)
		{
			Vector3 v3 = transform.position;
			v3.y = 0;
			transform.position = v3;
		}
		// The largest meter drives the display, and ties fall through to the heat branch. For
		// example, sickness 30, heat -50 and drownness 10 give freezeColor at half weight with a
		// half-filled bar. Bloom is 0.25 minus 25 times the fraction, clamped to [-2, 0.25], so it
		// reaches -2 at 9 percent.
		if(sickness > Mathf.Abs(heat) && sickness > drownness)
		{
			babyRend.material.SetColor("_Color",Color.Lerp(healthyColor,sickColor,sickness/100));
			if(healthObj)
			{
				healthObj.color = Color.Lerp(healthyCol,dyingCol,sickness/100);
				healthObj.fillAmount = 1-sickness/100;
			}
			bloomEffect.bloomIntensity = Mathf.Clamp(0.25f-(sickness/100)*25,-2,0.25f);
		}
		else{
			if(drownness > sickness && drownness > Mathf.Abs(heat))
			{
				babyRend.material.SetColor("_Color",Color.Lerp(healthyColor,drownColor,drownness/100));
				if(healthObj)
				{
					healthObj.color = Color.Lerp(healthyCol,dyingCol,drownness/100);
					healthObj.fillAmount = 1-drownness/100;
				}
				bloomEffect.bloomIntensity = Mathf.Clamp(0.25f-(drownness/100)*25,-2,0.25f);
			}
			else
			{
				if(heat > 0)
				babyRend.material.SetColor("_Color",Color.Lerp(healthyColor,burntColor,heat/100));
				if(heat < 0)
				babyRend.material.SetColor("_Color",Color.Lerp(healthyColor,freezeColor,Mathf.Abs(heat/100)));
				if(healthObj)
				{
					healthObj.color = Color.Lerp(healthyCol,dyingCol,Mathf.Abs(heat)/100);
					healthObj.fillAmount = 1-Mathf.Abs(heat)/100;
				}
				bloomEffect.bloomIntensity = Mathf.Clamp(0.25f-(Mathf.Abs(heat)/100)*25,-2,0.25f);
			}
		}
		// Mode 2 overrides the bloom computed above.
		if(netManager.curGameMode == 2)
		{
			bloomEffect.bloomIntensity = 0.25f;
		}
		// The dead flag, set inside Dead, keeps these death checks from firing again after a death
		// has gone through.
		if(drownness > 100)
		{
			if(dead == false)
			{
				Dead();
				achievementManager.AddToAchievement(12,1);
			}
		}
		if(sickness > 100)
		{
			if(dead == false)
			Dead();
		}
		if(heat > 100 || heat < -100)
		{
			if(dead == false)
			{
				if(heat > 100)
				achievementManager.AddToAchievement(19,1);
				if(heat < -100)
				achievementManager.AddToAchievement(18,1);
				Instantiate(smokeEffect,transform.position,transform.rotation);
				Dead();
			}
		}
	}
	/// <summary>
	/// Factors add up across calls, so repeated poisonings speed up the sickness rate.
	/// </summary>
	public void  MakeSick ( float factor  ){
		sicknessFactor += factor;
		if(!sick)
		sick = true;
	}
	public void  RestoreHealth (){
		sickness = 0;
		sick = false;
	}
	/// <summary>
	/// Stops further growth but leaves the current sickness value; RestoreHealth is what zeroes it.
	/// </summary>
	public void  MakeHealthy (){
		if(!dead)
		{
			sick = false;
			sicknessFactor = 1;
		}
	}
	/// <summary>
	/// Runs for input/5 seconds and removes 10 per second, about 2×input in total, floored at 0;
	/// for example, input 10 removes 20 over 2 s.
	/// </summary>
	public IEnumerator Heal ( float input  ){
		float timer = 0;
		while(timer*5 < input)
		{
			sickness -= Time.deltaTime*10;
			if(sickness < 0)
			sickness = 0;
			timer += Time.deltaTime;
			yield return null;
		}
	}
	/// <summary>
	/// Drains 25 per second until empty, so 50 takes 2 s; the final frame may undershoot, hence the
	/// clamp afterward.
	/// </summary>
	public IEnumerator FullHeal (){
		while(sickness > 0)
		{
			sickness -= Time.deltaTime*25;
			yield return null;
		}
		if(sickness < 0)
		sickness = 0;
	}
	public void  LaserCook (){
		// Gasoline is sent first because CookingOn does nothing unless isGasoline is set.
		GetComponent<PhotonView>().RPC("ToggleGasoline",PhotonTargets.All,true);
		GetComponent<PhotonView>().RPC("CookingOn",PhotonTargets.All);
	}
	//List RPCs down here v
	[PunRPC]
	public void  CookingOn (){
		// Only a gasoline-soaked body catches fire from this call.
		if(isGasoline)
		{
			cooking = true;
			fireStuff.SetActive(true);
			achievementManager.AddToAchievement(11,1);
			if(yellSound)
			yellSound.pitch = 1.25f;
			// With screams muted, the ninth fire child is removed, and the count check stops later
			// ignitions from removing a different child.
			if(PlayerPrefs.GetInt("MuteBabyScreams",0) == 1 && fireStuff.transform.childCount == 9)
			Destroy(fireStuff.transform.GetChild(8).gameObject);
			if(tempSiz)
			Destroy(tempSiz);
			tempSiz = Instantiate(sizzleSound,transform.position,transform.rotation);
		}
	}
	[PunRPC]
	public void  GasolineClean (){
		healthyColor = startColor;
		babyRend.material.SetColor("_Color",Color.Lerp(healthyColor,sickColor,sickness/100));
		isGasoline = false;
		cooking = false;
		fireStuff.SetActive(false);
		if(tempSiz)
		Destroy(tempSiz);
	}
	[PunRPC]
	public void  FireOff (){
		if(cooking)
		{
			print("huh");
			healthyColor = startColor;
			babyRend.material.SetColor("_Color",Color.Lerp(healthyColor,sickColor,sickness/100));
			isGasoline = false;
			cooking = false;
			fireStuff.SetActive(false);
			Destroy(tempSiz);
		}
	}
	public void  CookingOff (){
		cooking = false;
	}
	public void  DrowningOn (){
		drowning = true;
	}
	public void  DrowningOff (){
		drowning = false;
	}
	[PunRPC]
	public void  ToggleGasoline ( bool input  ){
		isGasoline = input;
		// Only true recolors; false just clears the flag.
		if(input)
		{
			healthyColor = gasolineColor;
			babyRend.material.SetColor("_Color",Color.Lerp(healthyColor,sickColor,sickness/100));
		}
	}
	public IEnumerator Shocked (){
		// Sets cooking and adds 200 per second for 0.5 s, about 100 heat on top of cooking's own
		// rise; cooking stays on afterwards.
		float timer = 0;
		cooking = true;
		while(timer < 0.5f)
		{
			heat += 200 * Time.deltaTime;
			timer += Time.deltaTime;
			yield return null;
		}
	}
	[PunRPC]
	public IEnumerator ShockedRPC (){
		float timer = 0;
		cooking = true;
		while(timer < 0.5f)
		{
			heat += 200 * Time.deltaTime;
			timer += Time.deltaTime;
			yield return null;
		}
	}
	/// <summary>
	/// Does nothing once the game is over; otherwise it disables the bar and controls, sends Death
	/// to the model and head, and tells the controller BabyWins.
	/// </summary>
	public void  Dead (){
		if(gameStateController.GetComponent<GameStateController>().gameOver == false)
		{
			if(yellSound)
			yellSound.loop = false;
			if(healthObj)
			healthObj.enabled = false;
			dead = true;
			if(GetComponent<PhotonView>().isMine)
			deathCam.SetActive(true);
			controlScript.enabled = false;
			babyModel.SendMessage("Death");
			headBone.SendMessage("Death");
			gameStateController.SendMessage("BabyWins");
		}
	}
	public void  OnPhotonSerializeView ( PhotonStream stream , PhotonMessageInfo info  ){
		// Write and read order must match: sickness, drownness, then heat.
		if(stream.isWriting)
		{
			stream.Serialize(ref sickness);
			stream.Serialize(ref drownness);
			stream.Serialize(ref heat);
		}
		else
		{
			sickness = (float)stream.ReceiveNext();
			drownness = (float)stream.ReceiveNext();
			heat = (float)stream.ReceiveNext();
		}
	}
	public void  OnTriggerEnter ( Collider other  ){
		// Broadcasts CookingOn, which still needs gasoline to ignite.
		if(other.gameObject.name == "FireSource")
		{
			GetComponent<PhotonView>().RPC("CookingOn",PhotonTargets.All);
		}
	}
	public void  PunchBaby ( Vector3 dir  ){
		// These wrappers do nothing when offline, while trapDamage applies its damage locally
		// without an RPC.
		if(PhotonNetwork.connected)
		{
			GetComponent<PhotonView>().RPC("PunchBabyRPC",PhotonTargets.All,dir);
		}
	}
	[PunRPC]
	public void  PunchBabyRPC ( Vector3 dir  ){
		GetComponent<ImpactReceiver>().AddImpact(dir,25f);
		sickness += 2.5f;
	}
	public void  trapDamage (){
		sickness += 5;
	}
	public void  CannonBallBlasted (){
		if(PhotonNetwork.connected)
		{
			GetComponent<PhotonView>().RPC("CannonBallBlastedRPC",PhotonTargets.All);
		}
	}
	[PunRPC]
	public void  CannonBallBlastedRPC (){
		sickness += 5;
	}
	public void  Sworded (){
		if(PhotonNetwork.connected)
		{
			GetComponent<PhotonView>().RPC("SwordedRPC",PhotonTargets.All);
		}
	}
	[PunRPC]
	public void  SwordedRPC (){
		sickness += 2;
	}
	public void  Hammered (){
		if(PhotonNetwork.connected)
		{
			GetComponent<PhotonView>().RPC("HammeredRPC",PhotonTargets.All);
		}
	}
	[PunRPC]
	public void  HammeredRPC (){
		sickness += 2;
		transform.localScale = new Vector3(transform.localScale.x,0.25f,transform.localScale.z);
		flattened = true;
	}
	public void  PoisonBaby (){
		if(PhotonNetwork.connected)
		{
			GetComponent<PhotonView>().RPC("PoisonBabyRPC",PhotonTargets.All);
		}
	}
	[PunRPC]
	public void  PoisonBabyRPC (){
		// Tiny per call: about 30 calls add one point.
		sickness += 0.0333333f;
	}
	public void  Restrain (){
		// Restrain and Unrestrain toggle the controller's haltInput, and Unrestrain also teleports
		// to the drop point.
		controlScript.haltInput = true;
	}
	public void  Unrestrain ( Vector3 dropPosition  ){
		transform.position = dropPosition;
		controlScript.haltInput = false;
	}
	public IEnumerator EndGameFlyUp (){
		// Rises 1 unit per second for 5 s, about 5 units in total.
		for(float timer = 0; timer < 5; timer += Time.deltaTime)
		{
			transform.position += Vector3.up * Time.deltaTime;
			yield return null;
		}
	}
}
