/*
 * Holds only a public held flag; the class has no behaviour.
 */
using UnityEngine;

public class Blaster : MonoBehaviour
{
	public bool held;
}
