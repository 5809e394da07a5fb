/*
 * Eases this object toward the point the main camera's forward ray hits on a fixed set of layers
 * within 1000 units, keeping the last target when the ray misses.
 */
using UnityEngine;
[System.Serializable]
public class DOFHelper : MonoBehaviour
{
	public Vector3 posTarget;
	private Camera cam;
	public void  Start (){
	}
	public void  LateUpdate (){
		RaycastHit hit;
		cam = Camera.main;
		if(cam)
		{
			if(Physics.Raycast(cam.transform.position,cam.transform.forward,out hit,1000,1<<0 | 1 << 10 | 1 << 11 | 1 << 18 | 1 << 20 | 1 << 24 | 1 << 26))
			posTarget = hit.point;
		}
		if(posTarget != null)
		transform.position = Vector3.Lerp(transform.position,posTarget,2*Time.deltaTime);
	}
}
