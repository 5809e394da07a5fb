/*
 * Each frame after updates have run, pins the object's local z position to a fixed value while
 * keeping its current local x and y.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LocalConstraints : MonoBehaviour
{
	public bool lockX;

	public bool lockY;

	public bool lockZ;

	private Rigidbody rb;

	public virtual void Start()
	{
		rb = GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Runs late in the frame, so it overrides movement applied earlier.
	/// </summary>
	public virtual void LateUpdate()
	{
		float localPositionZ = -2.901361f;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, localPositionZ);
	}

	public virtual void Main()
	{
	}
}
