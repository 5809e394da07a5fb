/*
 * While tased is set, disables the Animator and pulls every recorded bone toward random rotations
 * each frame; once it clears, it re-enables the Animator and restores the recorded rotations a
 * single time.
 */
using System.Collections.Generic;
using UnityEngine;

public class TasedEffect : MonoBehaviour
{
    public bool tased;
    public Transform startTrans;
    public Transform startTrans2;
    public Transform startTrans3;
    public Animator anim;

    private bool canBeUnTased;
    /// <summary>
    /// Parallel to allTrans: startRots[i] is the rotation recorded for allTrans[i].
    /// </summary>
    private List<Quaternion> startRots = new List<Quaternion>();
    private List<Transform> allTrans = new List<Transform>();

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        GetStartRots(startTrans);
        GetStartRots(startTrans2);
        GetStartRots(startTrans3);
    }

    // Update is called once per frame
    void Update()
    {
        if(tased)
        {
            FreakOut(startTrans);
            FreakOut(startTrans2);
            FreakOut(startTrans3);
            // With the Animator off, it can't overwrite the random rotations.
            anim.enabled = false;

            canBeUnTased = true;
        }
        else
        {
            anim.enabled = true;

            // The flag makes the restore run once per tased spell, not every untased frame.
            if(canBeUnTased)
            {
                SetToStartRots();
                canBeUnTased = false;
            }
        }
    }

    public void FreakOut(Transform input)
    {
        for (int i = 0; i < allTrans.Count; i++)
        {
            // At 60 fps the factor is about 0.083, so each bone moves roughly 8% toward a fresh
            // random rotation.
            allTrans[i].rotation = Quaternion.Lerp(allTrans[i].rotation, Random.rotation, Time.deltaTime * 5);
        }
    }

    /// <summary>
    /// Recurses depth-first, so a parent is recorded before its children.
    /// </summary>
    public void GetStartRots(Transform input)
    {
        startRots.Add(input.rotation);
        allTrans.Add(input);

        foreach (Transform child in input)
        {
            GetStartRots(child);
        }
    }

    public void SetToStartRots()
    {
        for (int i = 0; i < allTrans.Count; i++)
        {
            allTrans[i].rotation = startRots[i];
        }
    }
}
