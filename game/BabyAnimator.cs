/*
 * Sets the Animator's isDead parameter to true when Death is called.
 */
using UnityEngine;

public class BabyAnimator : MonoBehaviour
{
	public void Death()
	{
		GetComponent<Animator>().SetBool("isDead", true);
	}
}
