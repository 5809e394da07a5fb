/*
 * Holds only a held flag and has no behaviour.
 */
using UnityEngine;

public class Taser : MonoBehaviour
{
	public bool held;
}
