/*
 * Fades this object's Image alpha up or down over fadeTime seconds after fadeDelay. Each Fade call
 * reverses the direction set by the last one, and a fade that runs to the end can quit the
 * application or load scene 1. Start makes the Image visible, and can start the first fade itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ImgFade : MonoBehaviour
{
    public float fadeTime;
    public bool fadeOnStart;
    public float fadeDelay;
    public bool quitOnFade;
    public bool loadOnFade;
    public bool fadingOut;

    private Image imgComp;

	// Use this for initialization
	void Start ()
    {
        imgComp = GetComponent<Image>();
        if (fadeOnStart)
            StartCoroutine(Fade());

	    imgComp.enabled = true;
	}

    public IEnumerator Fade()
    {

        Debug.LogError("Fade Called Onto: " + gameObject.name);
        float timer = 0;

        yield return new WaitForSeconds(fadeDelay);

        // The direction flips after the delay. A second Fade call that flips it again ends this
        // loop early, leaving the alpha where it was.
        fadingOut = !fadingOut;

        if(fadingOut)
        {
            while (timer < 1 && fadingOut)
            {
                imgComp.color = new Color(imgComp.color.r, imgComp.color.g, imgComp.color.b, timer);
                // Each frame adds its share of fadeTime. Example: with fadeTime 2 at 60 frames per
                // second, the step is about 0.0083, so the fade takes about 2 seconds.
                timer += Time.deltaTime/fadeTime;
                yield return null;
            }
            // A later call reversed the fade: only a finished fade quits or loads.
            if (!fadingOut)
                yield break;

            if (quitOnFade)
            {
                print("Quitting...");
                Application.Quit();
            }

            if (loadOnFade)
            {
                print("Loading...");
                Application.LoadLevel(1);
            }
        }
        else
        {
            // Fading back always restarts from full alpha, whatever the current alpha is.
            timer = 1;
            while (timer >= 0 && !fadingOut)
            {
                imgComp.color = new Color(imgComp.color.r, imgComp.color.g, imgComp.color.b, timer);
                timer -= Time.deltaTime / fadeTime;
                yield return null;
            }
            if (fadingOut)
                yield break;

            if (quitOnFade)
            {
                print("Quitting...");
                Application.Quit();
            }

            if (loadOnFade)
            {
                print("Loading...");
                Application.LoadLevel(1);
            }
        }

        yield break;
    }

    public void QuitOnFade()
    {
        quitOnFade = true;
    }

    public void LoadOnFade()
    {
        loadOnFade = true;
    }
}
