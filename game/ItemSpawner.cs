/*
 * Places the level's networked pickups at randomized spots. Start shuffles the low and mid tier
 * position arrays. NetworkSpawnObjects pairs each low-tier object with the shuffled position at
 * the same index, then rolls a percent chance for each mid-tier object at a random mid position,
 * then spawns the key and the special objects. SpawnUpstairsObjs is separate and places every
 * upstairs object at a random drawer. Objects are spawned by prefab name through
 * PhotonNetwork.Instantiate.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour {
	
	public GameObject[] lowTierPos;
	public GameObject[] lowTierObj;

	public GameObject[] midTierPos; 
	public GameObject[] midTierObj; 
	public int[] chanceOfSpawnMid; 

	public Transform[] keySpawns; 
	public GameObject key; 

	public Transform[] upstairsDrawers; 
	public GameObject[] upstairsObj; 

	public Transform[] specialPos; 
	public GameObject[] specialObj; 
	public float [] specialSpawnChance; 

	// Use this for initialization
	public void Start () {
		ShuffleOrder (lowTierPos);
		ShuffleOrder (midTierPos);
	}

	/// <summary>
	/// In-place Fisher–Yates shuffle. Int Random.Range excludes its maximum, so index i swaps with
	/// a random index from i to the last one, making every order equally likely.
	/// </summary>
	public void ShuffleOrder(GameObject[] objs)
	{ 
		for(int i = 0; i < objs.Length; i++)
		{
			GameObject temp = objs[i]; 
			int randomIndex = Random.Range(i, objs.Length); 
			objs[i] = objs[randomIndex]; 
			objs[randomIndex] = temp; 
		}
	}
	
	public void NetworkSpawnObjects()
	{
		// lowTierPos must be at least as long as lowTierObj. Null positions are skipped.
		for(int  i= 0; i< lowTierObj.Length; i++)
		{
			if(lowTierPos[i])
				PhotonNetwork.Instantiate(lowTierObj[i].name, lowTierPos[i].transform.position, Quaternion.identity, 0); 
		}
		NetworkSpawnObjects2 (); 
	}
	
	public void NetworkSpawnObjects2()
	{
		for(int  i= 0; i< midTierObj.Length; i++)
		{
			// The roll is 0–99, so a chance of 30 spawns on rolls 0–29, which is 30%. Random mid
			// positions may repeat.
			int roll = Random.Range (0, 100); 
			if(roll < chanceOfSpawnMid[i])
			{
				if(midTierObj[i]){
					PhotonNetwork.Instantiate(midTierObj[i].name, midTierPos[Random.Range(0,midTierPos.Length)].transform.position, Quaternion.identity, 0); 
			}
			}
		}
		SpawnKey ();
		SpawnSpecialObjs (); 
	}

	public void SpawnUpstairsObjs()
	{
		for(int i = 0; i < upstairsObj.Length; i++)
		{
			PhotonNetwork.Instantiate(upstairsObj[i].name, upstairsDrawers[Random.Range(0, upstairsDrawers.Length)].transform.position, Quaternion.identity,0); 
		}

	}

    public void SpawnSpecialObjs()
    {
        for( int i = 0; i < specialObj.Length; i++)
        {
            // Same 0–99 roll as the mid tier, compared against a float chance.
            if(Random.Range(0,100) < specialSpawnChance[i])
                PhotonNetwork.Instantiate(specialObj[i].name, specialPos[Random.Range(0,specialPos.Length)].transform.position, Quaternion.identity, 0); 
        }
    }

	public void SpawnKey()
	{
		PhotonNetwork.Instantiate (key.name, keySpawns [Random.Range (0, keySpawns.Length)].position,
		                          Quaternion.identity, 0); 
	}

}
