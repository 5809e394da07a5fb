/*
 * A turret that, while held, halts the holder's movement input but allows turning, and fires on a
 * button press at most once per 0.25 s. When not held, it is snapped back to its start pose and
 * made kinematic every frame. Each shot spawns a bullet through PhotonNetwork.Instantiate. It then
 * sends the bullet a Fire RPC with a direction, the first letter of a camera name and the turret's
 * name.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

[System.Serializable]
public class Turrent : MonoBehaviour {
	
	public GameObject[] balls;
	public GameObject bullet;
	public GameObject player;
	public Transform playerStartPos;
	public Transform shootPos;
	public bool held;
	public bool usingTurrent;
	public int curBallCount;
	public PhotonView netView;
	public Vector3 startPos;
	public Quaternion startRot;
	public Rigidbody rb;
	public float cooldownTime;
	
	// Use this for initialization
	void Start () {
		curBallCount = balls.Length;
		netView = GetComponent<PhotonView>();
		startPos = transform.position;
		startRot = transform.rotation;
		rb = GetComponent<Rigidbody>();
	}
	
	void ButtonDown () {
		if (held)
		if (cooldownTime > 0.25f)
		{
			Shoot();
			cooldownTime = 0;
		}
	}
	
	void Update () {
		cooldownTime += Time.deltaTime;
		if (held)
		{
			player.GetComponent<FirstPersonController>().haltInput = true;
			player.GetComponent<FirstPersonController>().allowTurning = true;
			rb.isKinematic = false;
		}
		else
		{
			// Resetting every frame while not held keeps the turret pinned at its start pose.
			transform.position = startPos;
			transform.rotation = startRot;
			rb.isKinematic = true;
		}
			
	}
	
	[PunRPC]
	void UseTurrent ()
	{
		usingTurrent = true;
	}
	
	void Shoot ()
	{
		if (curBallCount > 0)
		{
			GameObject ball = PhotonNetwork.Instantiate(bullet.name, shootPos.position, shootPos.rotation, 0);
			// Offline, the direction and letter come from whichever of DadCam or BabyCam is nearer
			// the turret, rather than from the main camera; a tie goes to BabyCam.
			if (!PhotonNetwork.offlineMode)
			{
				ball.GetComponent<PhotonView>().RPC("Fire", PhotonTargets.All, Camera.main.transform.forward, Camera.main.name[0].ToString(), gameObject.name);
			}
			else
			{
				GameObject closestPlayer = null;
				GameObject dad = GameObject.Find("DadCam");
				GameObject baby = GameObject.Find("BabyCam");
				if (Vector3.Distance(dad.transform.position, transform.position) < Vector3.Distance(baby.transform.position, transform.position))
				    closestPlayer = dad;
				else closestPlayer = baby;
				
				ball.GetComponent<PhotonView>().RPC("Fire", PhotonTargets.All, closestPlayer.transform.forward, closestPlayer.name[0].ToString(), gameObject.name);
			}
		}
	}
	
	[PunRPC]
	void Reload ()
	{
		balls[curBallCount].SetActive(true);
		curBallCount++;
	}
}
