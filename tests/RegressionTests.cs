/*
 * Sets up the end of a match, an achievement check, a locked cabinet and a fade, then calls
 * BabyWins or DadWins on s.gsc, a use by the dad, or the fade coroutine directly, and checks the
 * state each leaves behind.
 */
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Faults that were mended, each tested through the path that the game takes to it.
public class RegressionTests : SceneTest
{
    [Fact]
    public void HungryGamesEndTurnsOffEveryOtherBabysWinCamera()
    {
        Online(2);
        var babies = Enumerable.Range(0, 3).Select(i => PhotonNetwork.Instantiate("babyObj", new Vector3(i * 3, 0.5f, 0), Quaternion.identity, 0)).ToArray();
        Host.Step();
        // All three win cameras start on; BabyWins turns off those of the dead babies and leaves
        // the living baby's on.
        foreach (var b in babies) b.transform.GetChild(2).gameObject.SetActive(true);
        babies[0].GetComponent<BabyStats>().dead = babies[1].GetComponent<BabyStats>().dead = true;
        s.gsc.BabyWins();
        Assert.False(babies[0].transform.GetChild(2).gameObject.activeSelf);
        Assert.False(babies[1].transform.GetChild(2).gameObject.activeSelf);
        Assert.True(babies[2].transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void HungryGamesEndSkipsABabyThatLeft()
    {
        Online(2);
        var babies = Enumerable.Range(0, 3).Select(i => PhotonNetwork.Instantiate("babyObj", new Vector3(i * 3, 0.5f, 0), Quaternion.identity, 0)).ToArray();
        Host.Step();
        // A null slot in babyObjs, for a baby that left, must be passed over without logging
        // errors.
        s.gsc.babyObjs[0] = null;
        babies[1].GetComponent<BabyStats>().dead = babies[2].GetComponent<BabyStats>().dead = true;
        s.gsc.BabyWins();
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(9.9f, 1)]
    [InlineData(10f, 0)]
    public void DadWinsAchievementSevenNeedsEveryStatBelowTen(float sickness, int count)
    {
        var (_, baby) = Offline();
        // Sickness 9.9 keeps every stat below ten and sets Achievement7 to 1; sickness 10 leaves
        // it at 0.
        baby.GetComponent<BabyStats>().sickness = sickness;
        s.gsc.DadWins();
        Assert.Equal(count, PlayerPrefs.GetInt("Achievement7"));
    }

    [Fact]
    public void LockedCabinetOpensFromInside()
    {
        var (dad, _) = Offline();
        var cab = GameObject.Find("Cabinet").GetComponent<Cabinet4>();
        cab.SendMessage("LockCabinet");
        // The dad is placed 0.6 to the side of the cabinet and 1.2 below its origin, turned to
        // face it.
        dad.transform.position = cab.transform.position + new Vector3(0.6f, -1.2f, 0);
        dad.transform.rotation = Quaternion.Euler(0, -90, 0);
        Host.Step();
        dad.GetComponent<DadItemTargeting>().Use();
        Assert.True(cab.state);
        Assert.Equal("Close", cab.tag);
    }

    [Fact]
    public void FadeRunsFromZeroToOneInFadeTime()
    {
        var fade = s.net.fader.GetComponent<ImgFade>();
        fade.fadeTime = 2;
        fade.quitOnFade = true;
        // With fadeTime 2 the alpha is near 0.5 after one second, and quitOnFade quits once the
        // fade ends.
        fade.StartCoroutine(fade.Fade());
        Host.Run(1);
        Assert.Equal(0.5f, s.net.fader.GetComponent<Image>().color.a, 1);
        Host.Run(1.1f);
        Assert.True(Application.quitCalled);
    }
}
