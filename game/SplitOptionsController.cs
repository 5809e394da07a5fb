/*
 * Holds two object references, p1 and p2, and has no behaviour.
 */
using UnityEngine;

public class SplitOptionsController : MonoBehaviour
{
	public GameObject p1;
	public GameObject p2;
}
