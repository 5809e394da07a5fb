/*
 * Places weapons, traps, pickups and a turret at marker objects through PhotonNetwork.Instantiate,
 * so spawned items exist for all players. Start shuffles the prefab and position arrays in place.
 * The NetworkSpawn methods then walk a position array and pick a random prefab for each spot,
 * passing it by name.
 */
using UnityEngine;

[System.Serializable]
public class HungryGamesItemSpawner : MonoBehaviour {

	public GameObject[] weapons;
	public GameObject[] traps;
	public GameObject[] pickups;
	public GameObject[] weaponsPos;
	public GameObject[] trapsPos;
	public GameObject[] pickupsPos;
	public GameObject turret;
	public GameObject[] turretSpawnSpot;
	public GameObject beginSpawnSpot;
	
	// Use this for initialization
	void Start () {
		ShuffleOrder(weapons);
		ShuffleOrder(weaponsPos);
		ShuffleOrder(traps);
		ShuffleOrder(trapsPos);
		ShuffleOrder(pickupsPos);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// In-place Fisher–Yates shuffle: slot i swaps with a random slot from i to the end, since the
	/// int overload of Random.Range excludes its upper bound; with three items, slot 0 swaps with
	/// 0, 1 or 2.
	/// </summary>
	void ShuffleOrder (GameObject[] objs)
	{
		for (int i = 0; i < objs.Length; i++) 
		{
			GameObject obj = objs [i];
			int randomIndex = Random.Range(i, objs.Length);
			objs [i] = objs [randomIndex];
			objs [randomIndex] = obj;
		}
	}
	
	void NetworkSpawnWeapons ()
	{
		for (int i = 0; i < weaponsPos.Length; i++)
		{
			int t = Random.Range(0,weapons.Length);
			PhotonNetwork.Instantiate(weapons[t].name, weaponsPos[i].transform.position, weapons[t].transform.rotation, 0);
		}
		// One turret per call, at a randomly chosen entry of turretSpawnSpot.
		PhotonNetwork.Instantiate(turret.name, turretSpawnSpot[Random.Range(0,turretSpawnSpot.Length)].transform.position, turret.transform.rotation, 0);
	}
	
	void NetworkSpawnTraps ()
	{
		for (int i = 0; i < trapsPos.Length; i++)
		{
			int t = Random.Range(0,traps.Length);
			PhotonNetwork.Instantiate(traps[t].name, trapsPos[i].transform.position, traps[t].transform.rotation, 0);
		}
	}
	
	void NetworkSpawnPickups ()
	{
		for (int i = 0; i < pickupsPos.Length; i++)
		{
			PhotonNetwork.Instantiate(pickups[Random.Range(0,pickups.Length)].name, pickupsPos[i].transform.position, Quaternion.identity, 0);
		}
	}
	
	void NetworkSpawnBegin ()
	{
		// Four random weapons and the first three pickups all go to one shared spot, so pickups
		// needs at least three entries.
		for (int i = 0; i < 4; i++)
		{
			int t = Random.Range(0,weapons.Length);
			PhotonNetwork.Instantiate(weapons[t].name, beginSpawnSpot.transform.position, weapons[t].transform.rotation, 0);
		}
		
		PhotonNetwork.Instantiate(pickups[0].name, beginSpawnSpot.transform.position, Quaternion.identity, 0);
		PhotonNetwork.Instantiate(pickups[1].name, beginSpawnSpot.transform.position, Quaternion.identity, 0);
		PhotonNetwork.Instantiate(pickups[2].name, beginSpawnSpot.transform.position, Quaternion.identity, 0);
	}
}
