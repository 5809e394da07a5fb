/*
 * Holds only a spectateMode flag and has no behaviour.
 */
using UnityEngine;

public class DeathCam : MonoBehaviour
{
	public bool spectateMode;
}
