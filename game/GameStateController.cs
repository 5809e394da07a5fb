/*
 * Decides and stages the end of a round and keeps the chore checklist. Player objects arrive
 * through the AddDad and AddBaby RPCs, and DadWins and BabyWins walk those lists to turn players
 * off, raise one win camera, award achievements and switch the in-game menu. gameOver is shared by
 * both win routines so that a finished round is not staged again. Start must run before
 * ChooseChores or RPCSetChores, because it sizes the chore arrays from choresToDo; the master
 * picks the chores and buffered RPCs copy the same picks to other clients.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameStateController : MonoBehaviour
{
    public GameObject inGameMenu;
    public GameObject[] clocks;
    public bool choresDone;

    public DishwareCount dishHolder;

    public GameObject smokeDetector;
    public bool gameOver;
    public float time;
    public GameObject inGameUI;

    public AudioSource radio;
    public GameObject[] notes;
    public GameObject[] possibleChores;
    public GameObject[] choreObjects;
    public bool[] completedChores;
    public string[] choreTexts;
    public int choresToDo;
    public Text[] textObj;

    public Text[] strikeThrough;
    public int[] lines;

    public PhotonView netView;
    public PhotonNetworkManager netManager;

    public List<GameObject> dadObjs = new List<GameObject>();
    public List<GameObject> babyObjs = new List<GameObject>();

    public bool allMustDie;

    public AchievementManager achievementManager;

    public DadlympicsScoreTracker dadScores;

	// Use this for initialization
	void Start ()
    {
        achievementManager = GameObject.Find("AchievementManager").GetComponent<AchievementManager>();

        netView = GetComponent<PhotonView>();
        netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
        // Sized once here, so changing choresToDo after Start does not resize the arrays used by
        // ChooseChores, ToggleChore and CheckChoreCompletion.
        choreObjects = new GameObject[choresToDo];
        completedChores = new bool[choresToDo];
	}

    public void DadWins()
    {
        print("Dad Wins");
        // Modes 0 to 2 are the dad-versus-baby modes; mode 3 is scored separately below.
        if (netManager.curGameMode == 0 || netManager.curGameMode == 1 || netManager.curGameMode == 2)
        {
            if (!gameOver)
            {
                if (netManager.playerObj.name.Substring(0, 3) == "Dad")
                {
                }
                // The achievements are granted before the camera and menu work, and only while the
                // round is still open.
                achievementManager.AddToAchievement(6, 1);
                var babyStat = GameObject.Find("BabyCam").transform.parent.gameObject.GetComponent<BabyStats>();
                // Achievement 7 needs all three baby stats below 10.
                if (babyStat.sickness < 10f && babyStat.drownness < 10f && babyStat.heat < 10f)
                    achievementManager.AddToAchievement(7, 1);

                // In offline play both players are found by camera name instead of through the
                // registered lists.
                if (PhotonNetwork.offlineMode)
                {
                    GameObject.Find("BabyCam").SendMessage("TurnOffPlayer");
                    GameObject.Find("DadCam").SendMessage("TurnOffPlayer");
                    GameObject.Find("DadCam").SendMessage("ActivateWinCam");
                }
                else
                {
                    // Every dad is turned off first, and only then does the first non-null dad get
                    // the win camera, so exactly one win camera is raised.
                    for (var i = 0; i < dadObjs.Count; i++)
                    {
                        if (dadObjs[i] != null)
                        {
                            dadObjs[i].transform.GetChild(0).SendMessage("TurnOffPlayer");
                        }
                    }
                    for (var w = 0; w < dadObjs.Count; w++)
                    {
                        if (dadObjs[w] != null)
                        {
                            dadObjs[w].transform.GetChild(0).SendMessage("ActivateWinCam");
                            break;
                        }
                    }
                    for (var x = 0; x < babyObjs.Count; x++)
                    {
                        if (babyObjs[x] != null)
                        {
                            babyObjs[x].transform.GetChild(0).SendMessage("TurnOffPlayer");
                        }
                    }
                }
                inGameMenu.SendMessage("ChangeToMenu", 1);
                DisableInGameUI();
                gameOver = true;
            }
            else
            {
                BabyWins();
            }
        }
        // Mode 3 does not check gameOver first. The winner is the dad object that
        // DadlympicsScoreTracker holds at index 0, and the menu is switched only if that object is
        // in dadObjs.
        if (netManager.curGameMode == 3)
        {
            dadScores = GameObject.Find("AllScores").GetComponent<DadlympicsScoreTracker>();
            gameOver = true;
            for (var y = 0; y < dadObjs.Count; y++)
            {
                if (dadObjs[y] != null)
                {
                    dadObjs[y].transform.GetChild(0).SendMessage("TurnOffPlayer");
                }
            }
            for (var z = 0; z < dadObjs.Count; z++)
            {
                if (dadObjs[z] != null && dadObjs[z] == dadScores.dadObjs[0])
                {
                    dadObjs[z].transform.GetChild(0).SendMessage("ActivateWinCam");
                    inGameMenu.SendMessage("ChangeToMenu", 1);
                    DisableInGameUI();
                    break;
                }
            }
        }
    }

    [PunRPC]
    public void SetAllMustDie(bool input)
    {
        allMustDie = input;
    }

    [PunRPC]
    public void AddBaby(GameObject input)
    {
        // Nothing prevents duplicates, and a duplicate entry is visited twice by every loop in the
        // win routines.
        babyObjs.Add(input);
    }
    [PunRPC]
    public void AddDad(GameObject input)
    {
        dadObjs.Add(input);
    }

    public void BabyWins()
    {
        print("Baby Wins");
        if (!gameOver)
        {
            // Offline play skips the survivor checks and always ends the round, continuing to the
            // dad shutdown and achievements below.
            if (PhotonNetwork.offlineMode)
            {
                GameObject.Find("BabyCam").SendMessage("TurnOffPlayer");
                GameObject.Find("DadCam").SendMessage("TurnOffPlayer");
                GameObject.Find("BabyCam").SendMessage("ActivateWinCam");
            }
            else if (netManager.curGameMode == 0 || netManager.curGameMode == 1 || netManager.curGameMode == 2)
            {
                var babyDeath = 0;

                for (var i = 0; i < babyObjs.Count; i++)
                {
                    // In mode 2 the round ends only when exactly one baby is left alive. Example:
                    // with 3 babies and 2 dead, babyDeath reaches 2 at the last entry, which
                    // equals 3 - 1, so the survivor gets the win camera and flies up. With only 1
                    // dead, the method returns and play continues.
                    if (netManager.curGameMode == 2)
                    {
                        for(var w = 0; w < babyObjs.Count; w++)
                        {
                            if (babyObjs[w] != null)
                            {
                                if (babyObjs[w].GetComponent<BabyStats>().dead)
                                    babyDeath++;

                                // The decision is made once the count has reached the last entry.
                                // A null last entry skips this check, so the outer loop runs the
                                // count again.
                                if(w == babyObjs.Count-1)
                                {
                                    if (babyDeath == babyObjs.Count - 1)
                                    {
                                        for(var x = 0; x < babyObjs.Count; x++)
                                        {
                                            if(babyObjs[x] != null)
                                            {
                                                // All babies lose their win cameras and control
                                                // first, so that only the survivor's camera is
                                                // switched back on below.
                                                babyObjs[x].transform.GetChild(0).SendMessage("DeactivateWinCam");
                                                babyObjs[x].transform.GetChild(0).SendMessage("TurnOffPlayer");
                                            }
                                        }

                                        for(var y = 0; y < babyObjs.Count; y++)
                                        {
                                            if(babyObjs[y] != null && !babyObjs[y].GetComponent<BabyStats>().dead)
                                            {
                                                babyObjs[y].transform.GetChild(0).SendMessage("ActivateWinCam");
                                                babyObjs[y].SendMessage("EndGameFlyUp");

                                                inGameMenu.SendMessage("ChangeToMenu", 2);
                                                DisableInGameUI();
                                                gameOver = true;
                                                return;
                                            }
                                        }
                                    }
                                    else
                                        return;
                                }
                            }
                        }
                    }
                    
                }

                // A baby win needs a dead baby. Without allMustDie, the first dead baby found gets
                // the win camera. If the last non-null entry is reached without a break, the
                // method returns and the round goes on.
                for(var z = 0; z < babyObjs.Count; z++)
                {
                    if(babyObjs[z] != null)
                    {
                        if (babyObjs[z].GetComponent<BabyStats>().dead)
                        {
                            if (allMustDie)
                            {
                                babyDeath++;
                                // With allMustDie, only mode 1 can end the round here, and only
                                // once the last entry has been counted. Example: 2 babies with
                                // both dead gives babyDeath 2, which equals Count, so the last
                                // baby gets the win camera; with 1 dead the method returns.
                                if(netManager.curGameMode == 1 && z == babyObjs.Count - 1)
                                {
                                    //set off the achievement
                                    if (babyDeath == 1 && babyObjs.Count > 1 && netManager.playerObj.GetComponent<BabyStats>().dead)
                                        achievementManager.AddToAchievement(17, 1);

                                    if (babyDeath == babyObjs.Count)
                                    {
                                        babyObjs[z].transform.GetChild(0).SendMessage("ActivateWinCam");
                                        break;
                                    }
                                    else
                                        return;
                                }
                            }
                            else
                            {
                                babyObjs[z].transform.GetChild(0).SendMessage("ActivateWinCam");
                                break;
                            }
                            
                        }

                        if (z == babyObjs.Count - 1)
                            return;
                    }
                }

                for (var aa = 0; aa < babyObjs.Count; aa++)
                {
                    if(babyObjs[aa] != null)
                        babyObjs[aa].transform.GetChild(0).SendMessage("TurnOffPlayer");
                }
            }

            // Reached both offline and online, so dads are turned off in every case that ends the
            // round.
            for (var bb = 0; bb < dadObjs.Count; bb++)
            {
                if (dadObjs[bb] != null)
                {
                    dadObjs[bb].transform.GetChild(0).SendMessage("TurnOffPlayer");
                }
            }

            var dadCam = GameObject.Find("DadCam");
            if (dadCam != null)
            {
                print(dadCam.name);
                print(dadCam.transform.position);

                var dadTargeting = GameObject.Find("DadCam").transform.parent.gameObject.GetComponent<DadItemTargeting>();
                // The first three characters of the object names tell baby from dad. Achievement 9
                // goes to a dad whose current target is a baby, or to a baby that the dad never
                // saw.
                if (dadTargeting.curTarget && dadTargeting.curTarget.name.Substring(0, 3) == "Bab" && netManager.playerObj.name.Substring(0, 3) == "Dad")
                    achievementManager.AddToAchievement(9, 1);

                if (!dadTargeting.sawBaby && netManager.playerObj.name.Substring(0, 3) == "Bab")
                    achievementManager.AddToAchievement(9, 1);

                if (netManager.playerObj.name.Substring(0, 3) == "Bab")
                {
                }

                // Achievement 15 is granted whenever a DadCam exists, whichever side the local
                // player is on.
                achievementManager.AddToAchievement(15,1);
            }

            inGameMenu.SendMessage("ChangeToMenu", 2);
            DisableInGameUI();
            
            gameOver = true;
        }
    }

    public void StartClocks()
    {
        for(var x = 0; x < clocks.Length; x++)
        {
            clocks[x].SendMessage("StartTime");
        }
        // A spatialBlend of 1 makes the radio fully 3D, so it is heard by position once the clocks
        // start.
        radio.spatialBlend = 1f;
        radio.volume = 0.5f;
    }

    public void ChooseChores()
    {
        for(var i = 0; i < choresToDo; i++)
        {
            // Random.Range with integers excludes the upper bound, and picks are independent, so
            // the same chore can fill more than one slot. The index x is used for possibleChores,
            // choreTexts and lines, so those three arrays must run in parallel.
            var x = Random.Range(0, possibleChores.Length);
            choreObjects[i] = possibleChores[x];
            textObj[i].text = choreTexts[x];
            // The underscore rows are appended to the existing text, one per line of chore text,
            // so running this again on the same slot adds more rows.
            for (var s = 0; s < lines[x]; s++)
                strikeThrough[i].text += "______________________";

            // The strikethrough stays hidden until ToggleChore marks the slot as done.
            strikeThrough[i].gameObject.SetActive(false);
            choreObjects[i].SendMessage("StartChore", i);
            // OthersBuffered also replays the picks to clients that join later, so every client
            // holds the same chore in the same slot.
            netView.RPC("RPCSetChores", PhotonTargets.OthersBuffered, i, x);
        }
    }

    public bool CheckChoreCompletion()
    {
        // Returns true only when every slot is done, and also when choresToDo is 0, because the
        // array is then empty.
        for(var i = 0; i < completedChores.Length; i++)
        {
            if (!completedChores[i])
                return false;
        }
        return true;
    }

    [PunRPC]
    public void RPCSetChores(int i, int input)
    {
        choreObjects[i] = possibleChores[input];
        textObj[i].text = choreTexts[input];
        for (var s = 0; s < lines[input]; s++)
            strikeThrough[i].text += "______________________";

        strikeThrough[i].gameObject.SetActive(false);
        choreObjects[i].SendMessage("StartChore",i);
    }

    public void DisableInGameUI()
    {
        inGameUI.SetActive(false);
    }

    public void ToggleChore(int input)
    {
        // The slot flips rather than being set, so a second call marks the chore as not done
        // again, and the strikethrough follows the flag.
        completedChores[input] = !completedChores[input];
        strikeThrough[input].gameObject.SetActive(completedChores[input]);
    }
}
