/*
 * Drives the loaded scene frame by frame through Host and checks chore choice, the round clock,
 * both kinds of round end and the in-game menu toggle. Tests read the shared scene `s`, the RPCs,
 * log and errors recorded by Host, and the PlayerPrefs achievement keys, and each ends by
 * requiring an empty error list.
 */
using System;
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// The round: chores, clocks, the end of the round and the in-game menu.
public class RoundTests : SceneTest
{
    /// <summary>
    /// Network-instantiates a prefab at (x, 0.5, 6) in group 0, so different x values keep spawned
    /// players apart.
    /// </summary>
    static GameObject Spawn(string p, float x = 0) => PhotonNetwork.Instantiate(p, new Vector3(x, 0.5f, 6), Quaternion.identity, 0);
    /// <summary>
    /// Panel 0 is the in-game menu, panel 1 is shown when the dad wins, and panel 2 is shown when
    /// the babies win.
    /// </summary>
    bool Menu(int i) => s.inGameMenu.menus[i].activeSelf;

    [Fact]
    public void ChosenChoresAreWrittenStartedSentAndStruckThroughWhenDone()
    {
        Online(0);
        s.net.PlayerSpawnDad();
        // A fixed seed makes ChooseChores pick the same three chores on every run, which the oven
        // and toggle steps below rely on.
        UnityEngine.Random.InitState(2);
        s.gsc.ChooseChores();
        var g = s.gsc;
        for (int i = 0; i < 3; i++)
        {
            // Maps the chosen object back to its index in possibleChores, which indexes choreTexts
            // and lines and is sent as the second RPC argument.
            int x = Array.IndexOf(g.possibleChores, g.choreObjects[i]);
            Assert.Equal(g.choreTexts[x], g.textObj[i].text);
            // One 22-underscore run per text line of the chore, so a two-line chore gets 44
            // characters.
            Assert.Equal(string.Concat(Enumerable.Repeat("______________________", g.lines[x])), g.strikeThrough[i].text);
            Assert.False(g.strikeThrough[i].gameObject.activeSelf);
            Assert.Contains(Host.SentRpcs, r => r.method == "RPCSetChores" && r.targets == PhotonTargets.OthersBuffered && r.args.SequenceEqual(new object[] { i, x }));
        }
        var pool = GameObject.Find("Pool").GetComponent<PoolChore>();
        // The pool chore is expected to take the last slot holding the pool object.
        Assert.Equal(Array.LastIndexOf(g.choreObjects, pool.gameObject), pool.choreNumber);
        Assert.Equal("Cooking for Baby!", GameObject.Find("CenterSmall").GetComponent<Text>().text);
        Host.Step();
        GameObject.Find("Oven").SendMessage("ChoreCompleted", s.net.playerObj);
        g.gameObject.SendMessage("ToggleChore", 1);
        // With this seed, completing the oven chore must strike slot 0, and toggling chore 1
        // strikes slot 1.
        Assert.True(g.strikeThrough[0].gameObject.activeSelf && g.strikeThrough[1].gameObject.activeSelf);
        // The round's chores count as done only when all three slots are struck.
        Assert.False(g.CheckChoreCompletion());
        g.gameObject.SendMessage("ToggleChore", 2);
        Assert.True(g.CheckChoreCompletion());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnotherClientTakesTheChoreChoiceFromTheRpc()
    {
        Online(0);
        // Stands in for the buffered RPC another client would receive: slot 0, chore index 1.
        s.gsc.GetComponent<PhotonView>().RPC("RPCSetChores", PhotonTargets.All, 0, 1);
        Assert.Equal("Skim the leaves out of the pool", s.gsc.textObj[0].text);
        // The pool text spans two lines, so 2 × 22 = 44.
        Assert.Equal(44, s.gsc.strikeThrough[0].text.Length);
        Assert.True(GameObject.Find("Pool").GetComponent<PoolChore>().isChore);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClockStartsAtTwelveCountsAMinuteASecondAndTheDadWinsOnceAtFour()
    {
        var (dad, _) = Offline();
        var clock = GameObject.Find("DigitalClock").GetComponent<Text>();
        Assert.Equal("12:00", clock.text);
        Assert.Equal((1f, 0.5f), (s.gsc.radio.spatialBlend, s.gsc.radio.volume));
        // One clock minute per second: 190 s reads 03:10, the minute hand sits at 10 × 6° = 60°,
        // and the hour hand sits at 3 × 30° + 10 × 0.5° = 95°.
        Host.Run(190);
        Assert.Equal("03:10", clock.text);
        Assert.Equal(60, Quaternion.Angle(Quaternion.identity, GameObject.Find("MinuteHand").transform.rotation), 0);
        Assert.Equal(95, Quaternion.Angle(Quaternion.identity, GameObject.Find("HourHand").transform.rotation), 0);
        // A total of 239.9 s is just short of 04:00, so the round must not have ended yet.
        Host.Run(49.9f);
        Assert.False(s.gsc.gameOver);
        Host.Run(5);
        Assert.True(Menu(1));
        Assert.True(dad.transform.GetChild(2).gameObject.activeSelf);
        // Five more seconds past four must still log the win only once.
        Assert.Single(Host.Log, "Dad Wins");
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement6"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    public void DadWinsGoesToTheFirstDadOrTheLeaderAndASecondCallHandsOver(int mode)
    {
        Online(mode);
        s.net.PlayerSpawnDad();
        var dads = new[] { s.net.playerObj, Spawn("dadObj", 3) };
        var baby = Spawn("babyObj");
        dads[1].GetComponent<DadPowerUps>().ChangeScore(1);
        Host.Step();
        s.gsc.DadWins();
        // Mode 0 crowns the first dad (w = 0), while mode 3 crowns the higher-scoring dad (w = 1),
        // and child 2 is the winner marker.
        int w = mode / 3;
        Assert.True(dads[w].transform.GetChild(2).gameObject.activeSelf);
        Assert.False(dads[1 - w].transform.GetChild(2).gameObject.activeSelf);
        Assert.False(dads[1 - w].GetComponent<FirstPersonController>().enabled);
        Assert.Equal(mode < 3, !baby.GetComponent<FirstPersonController>().enabled);
        Assert.True(Menu(1) && s.gsc.gameOver);
        Assert.False(s.gsc.inGameUI.activeSelf);
        // The achievement is expected only when the local dad wins.
        Assert.Equal(1 - w, PlayerPrefs.GetInt("Achievement6"));
        // A second call in modes below 3 is expected to hand the win to the babies while panel 1
        // stays shown.
        s.gsc.DadWins();
        Assert.Equal(mode < 3, Host.Log.Contains("Baby Wins"));
        Assert.True(Menu(1));
        Assert.Empty(Host.Errors);
    }

    // Babies 2, 0, 1 die in turn; the player is baby 2.
    [Theory]
    [InlineData(0, false, 1)]
    [InlineData(1, false, 1)]
    [InlineData(1, true, 3)]
    [InlineData(2, false, 2)]
    public void BabiesWinByTheModesRuleAndTheRoundGoesOnUntilThen(int mode, bool allMustDie, int deaths)
    {
        Online(mode);
        s.gsc.SetAllMustDie(allMustDie);
        var dad = Spawn("dadObj", -3);
        var b = new[] { Spawn("babyObj"), Spawn("babyObj", 3), Spawn("babyObj", 6) };
        s.net.playerObj = b[2];
        Host.Step();
        var order = new[] { 2, 0, 1 };
        for (int i = 0; i < deaths; i++)
        {
            Assert.False(s.gsc.gameOver);
            // Sickness above 100 kills the baby. The round ends after one death in modes 0 and 1,
            // after all three when allMustDie is set, and after two in mode 2.
            b[order[i]].GetComponent<BabyStats>().sickness = 101;
            Host.Step();
        }
        Assert.True(s.gsc.gameOver && Menu(2));
        Assert.Equal(mode < 2, !dad.GetComponent<FirstPersonController>().enabled);
        Assert.Equal(allMustDie ? 1 : 0, PlayerPrefs.GetInt("Achievement17"));
        Assert.Equal(mode < 2 ? 1 : 0, PlayerPrefs.GetInt("Achievement15"));
        Host.Run(1);
        // In mode 2 the last surviving baby, b[1], gets the marker and is raised above 1.4 a
        // second later.
        Assert.Equal(mode == 2, b[1].transform.GetChild(2).gameObject.activeSelf && b[1].transform.position.y > 1.4f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MenuButtonTogglesTheMenuHaltingAndFreeingThePlayerUntilTurnedOff()
    {
        var (dad, _) = Offline();
        var cam = dad.transform.GetChild(0);
        var fps = dad.GetComponent<FirstPersonController>();
        Host.PressButton("Menu1");
        Host.SetAxis("Mouse Y", 1);
        Host.Step();
        Assert.True(Menu(0) && fps.haltInput && Cursor.visible);
        cam.GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        Host.PressButton("Menu1");
        Host.Step();
        Assert.False(Menu(0) || fps.haltInput || Cursor.visible);
        // Turning the menu off restores the split-screen viewport, so the full-screen rect becomes
        // y = 0.5.
        Assert.Equal(0.5f, cam.GetComponent<Camera>().rect.y);
        cam.SendMessage("TurnOffPlayer");
        Host.PressButton("Menu1");
        Host.Step();
        // After TurnOffPlayer the helper still flips menuOn, but panel 0 stays hidden and the
        // controller and camera stay off.
        Assert.True(cam.GetComponent<InGameMenuHelper>().menuOn);
        Assert.False(Menu(0) || fps.enabled || cam.GetComponent<Camera>().enabled);
        Assert.Empty(Host.Errors);
    }
}
