/*
 * Runs pause-menu and end-of-round handling for one player camera. It reacts only after SetOwned.
 * Each frame in which menuButton is set opens or closes the menu, halts or restores first-person
 * input and sets the cursor. Win and round-end code reaches it through SendMessage calls to
 * TurnOffPlayer, ActivateWinCam and DeactivateWinCam. With allowMenuControl cleared, the menu
 * object and cursor are left alone, while input still halts.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class InGameMenuHelper : MonoBehaviour
{
    public GameObject inGameMenu;
    public bool menuOn;
    public bool gameOver;
    public GameObject deathCam;
    public bool owned;

    public GameObject tabMenu;
    public GameObject tabMenuPrefab;

    public GameObject otherCam;

    private FirstPersonController fpsCont;

    public bool menuButton;

    public bool allowMenuControl = true;

    // Use this for initialization
    void Start ()
    {
        inGameMenu = GameObject.Find("InGameMenu");
        fpsCont = transform.parent.GetComponent<FirstPersonController>();
    }

    public void DeactivateMenuControl()
    {
        allowMenuControl = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if(owned)
        {
            if (menuButton && !gameOver)
            {
                // The toggle runs on every frame in which menuButton is true, and it stops once
                // gameOver is set.
                menuOn = !menuOn;
                if (menuOn)
                {
                    if(allowMenuControl)
                        inGameMenu.SendMessage("ChangeToMenu", (object)0);
                    fpsCont.haltInput = true;
                }
                else
                {
                    if (allowMenuControl)
                        inGameMenu.SendMessage("DeactivateAll");
                    fpsCont.haltInput = false;
                    TurnOnPlayer();
                }
            }

            // While the menu is open and the player is not spectating, the cursor is released only
            // after vertical mouse movement above 0.2. In every other case it is hidden and
            // locked.
            if (menuOn && !deathCam.GetComponent<DeathCam>().spectateMode)
            {
                if (allowMenuControl && Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.2f)
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                }
            }
            else
            {
                if (allowMenuControl)
                {
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
                }
            }   
        }
    }

    public void TurnOnPlayer()
    {
        menuOn = false;
        fpsCont.haltInput = false;
        transform.parent.SendMessage("UpdateControls");

        if (PhotonNetwork.offlineMode)
            gameObject.SendMessage("UseSplitScreen", gameObject.GetComponent<SplitscreenHelper>().playNum);
    }

    public void SetOwned()
    {
        owned = true;
    }

    public void TurnOffPlayer()
    {
        // menuOn and gameOver stay set, so the menu button no longer toggles and the cursor can be
        // freed for the end menu.
        menuOn = true;
        fpsCont.enabled = false;
        gameOver = true;
        GetComponent<Camera>().enabled = false;
        GetComponent<AudioListener>().enabled = false;
    }

    public void ActivateWinCam()
    {
        deathCam.SetActive(true);
    }

    public void DeactivateWinCam()
    {
        deathCam.SetActive(false);
    }

    [PunRPC]
    public void GasolineClean()
    {

    }
}
