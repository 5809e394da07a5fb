using UnityEngine;

// The turret's bullet.
public class Cannonball : MonoBehaviour
{
	public float speed = 20;
	private bool blasted;

	[PunRPC]
	public void Fire(Vector3 dir, string shooter, string turretName)
	{
		GetComponent<Rigidbody>().velocity = dir * speed;
		Turrent turret = GameObject.Find(turretName).GetComponent<Turrent>();
		turret.balls[turret.curBallCount - 1].SetActive(false);
		turret.curBallCount--;
	}

	// Only the ball's owner blasts a baby, and only once.
	void OnTriggerEnter(Collider other)
	{
		if (!blasted && other.gameObject.GetComponent<BabyStats>() && GetComponent<PhotonView>().isMine)
		{
			blasted = true;
			other.gameObject.SendMessage("CannonBallBlasted");
		}
	}
}
