/*
 * Detaches from its parent at Start and keeps that parent as a target. Each physics step, it
 * pushes the rigidbody toward the target.
 */
using UnityEngine;

[System.Serializable]
public class RbPusher : MonoBehaviour
{
    private Transform target;
    private Rigidbody rb;

    public virtual void Start()
    {
        target = transform.parent;
        rb = GetComponent<Rigidbody>();
        transform.parent = null;
    }

    public virtual void FixedUpdate()
    {
        Vector3 dis = target.position - transform.position;
        // The force grows with distance: a 2 unit gap gives a force of 100.
        rb.AddForce(dis * 50);
    }

    public virtual void Main()
    {
    }
}
