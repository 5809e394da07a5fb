/*
 * Checks the baby's BabyStats in the split-screen scene that Offline() builds. Each test sets
 * stats directly, or sends the damage messages and RPCs the game uses, and then advances the host
 * by one step or by simulated seconds. It then reads the stats, the baby's renderer and bloom, the
 * health bar, the status texts, PlayerPrefs achievements and the menus. Baby() serves tests that
 * need only the baby, while tests that also check the dad deconstruct Offline() themselves. Most
 * tests end by asserting that the host recorded no errors.
 */
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// The baby's health, damage, fire, death, status texts and restraint, on the split-screen baby.
public class BabyTests : SceneTest
{
    /// <summary>
    /// Returns the BabyStats on the baby of the pair that Offline() gives back; the dad is dropped.
    /// </summary>
    BabyStats Baby() => Offline().baby.GetComponent<BabyStats>();

    [Fact]
    public void SicknessHeatAndDrownnessGrowWhileTheirCausesLast()
    {
        var st = Baby();
        // The starting z is kept to show that the baby moved during the run; the last asserts tie
        // this to its controls being held at run and full forward.
        var z = st.transform.position.z;
        st.SendMessage("MakeSick", 1f);
        st.LaserCook();
        st.DrowningOn();
        Host.Run(1);
        Assert.NotEqual(z, st.transform.position.z);
        // After one second with all three causes active, the expected values are sickness 2, heat
        // 7.5 and drownness 6, each compared to one decimal place.
        Assert.Equal(2, st.sickness, 1);
        Assert.Equal(7.5f, st.heat, 1);
        Assert.Equal(6, st.drownness, 1);
        Assert.True(st.controlScript.runButton && st.controlScript.yAxis == 1);
        Assert.Empty(Host.Errors);
    }

    // Sickness, heat, drownness: the worst one tints the baby, colours and fills the bar, sets the bloom.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void TheWorstStatChoosesTheTintTheBarAndTheBloom(int worst)
    {
        var st = Baby();
        // The other two slots hold 2 and 1, or 1 and 1, so the slot set to 4 is always the
        // largest: for worst = 1 the stats are sickness 2, heat 4 and drownness 1.
        var v = new float[] { 2, 1, 1 };
        v[worst] = 4;
        (st.sickness, st.heat, st.drownness) = (v[0], v[1], v[2]);
        Host.Step();
        // The weight is read after the step from the chosen stat, so any change during the step is
        // included; a stat still at 4 gives 0.04.
        float w = new[] { st.sickness, st.heat, st.drownness }[worst] / 100;
        var bar = GameObject.Find("HealthObj2").GetComponent<Image>();
        Assert.Equal(Color.Lerp(Color.white, new[] { st.sickColor, st.burntColor, st.drownColor }[worst], w), st.babyRend.material.color);
        Assert.Equal(Color.Lerp(Color.green, Color.red, w), bar.color);
        // The bar empties as the weight grows: a weight of 0.04 leaves it 0.96 full, compared to
        // four places.
        Assert.Equal(1 - w, bar.fillAmount, 4);
        // Bloom falls by 25 per unit of weight from 0.25, so a weight of 0.04 gives 0.25 - 1 =
        // -0.75.
        Assert.Equal(0.25f - w * 25, st.bloomEffect.bloomIntensity, 4);
    }

    /// <summary>
    /// Each row kills the baby by one cause. Drownness 150 expects Achievement12 and no smoke, heat
    /// 150 expects Achievement19, and freezing at -150 expects Achievement18; both heat rows expect
    /// smoke because heat is non-zero.
    /// </summary>
    [Theory]
    [InlineData(0, 150, 12)]
    [InlineData(150, 0, 19)]
    [InlineData(-150, 0, 18)]
    public void AboveAHundredTheBabyDiesOnceWithItsAchievementAndTheBabyWins(float heat, float drownness, int achievement)
    {
        var (dad, baby) = Offline();
        var st = baby.GetComponent<BabyStats>();
        (st.heat, st.drownness) = (heat, drownness);
        Host.Run(0.5f);
        Assert.True(st.dead);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement" + achievement));
        Assert.Equal(heat != 0, GameObject.Find("Smoke(Clone)") != null);
        Assert.True(baby.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(dad.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(st.controlScript.enabled || dad.GetComponent<FirstPersonController>().enabled);
        Assert.True(baby.transform.GetChild(1).GetComponent<Animator>().GetBool("isDead"));
        // The third menu together with gameOver marks the end of the game in the baby's favour.
        Assert.True(s.inGameMenu.menus[2].activeSelf && s.gsc.gameOver);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NoDeathOnceTheGameIsOver()
    {
        var st = Baby();
        // Once DadWins has ended the game, a sickness of 101, over the hundred that kills, is
        // ignored and the dad's menu, menus[1], stays up.
        s.gsc.DadWins();
        st.sickness = 101;
        Host.Step();
        Assert.False(st.dead);
        Assert.True(s.inGameMenu.menus[1].activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Recovery moves toward zero from either side: 0.5 s at 40 per second takes heat 50 to 30 and
    /// -50 to -30, and takes drownness 50 to 30.
    /// </summary>
    [Theory]
    [InlineData(50, 30)]
    [InlineData(-50, -30)]
    public void HeatAndDrownnessRecoverFortyASecond(float heat, float after)
    {
        var st = Baby();
        (st.heat, st.drownness) = (heat, 50);
        Host.Run(0.5f);
        Assert.Equal(after, st.heat, 3);
        Assert.Equal(30, st.drownness, 3);
    }

    /// <summary>
    /// The expected sickness after one hit of each kind; poison adds about 1/30.
    /// </summary>
    [Theory]
    [InlineData("PunchBaby", 2.5f)]
    [InlineData("CannonBallBlasted", 5)]
    [InlineData("Sworded", 2)]
    [InlineData("Hammered", 2)]
    [InlineData("PoisonBaby", 0.0333333f)]
    public void DamageIsSentToAllClientsOnlyWhenConnected(string damage, float amount)
    {
        var st = Baby();
        st.SendMessage(damage, Vector3.forward);
        Assert.Equal(amount, st.sickness, 5);
        Assert.Contains(Host.SentRpcs, r => r.method == damage + "RPC" && r.targets == PhotonTargets.All);
        // After disconnecting, a second hit leaves sickness unchanged, so the expected value is
        // still that of the first hit alone.
        PhotonNetwork.Disconnect();
        st.SendMessage(damage, Vector3.forward);
        Assert.Equal(amount, st.sickness, 5);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AHammeredBabyIsFlattenedForOneSecond()
    {
        var st = Baby();
        st.SendMessage("Hammered");
        Host.Run(0.95f);
        // The baby is squashed to 0.25 of its height through the first second; just after it the
        // height is 0.75, not the full 1.
        Assert.Equal(0.25f, st.transform.localScale.y);
        Host.Run(0.1f);
        Assert.Equal(0.75f, st.transform.localScale.y);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFloatyKeepsADrowningBabyAtZero(bool floaty)
    {
        var st = Baby();
        st.hasFloaty = floaty;
        st.DrowningOn();
        Host.Step();
        // One step of drowning leaves a baby without a floaty at y 0.5, while a floaty holds it at
        // 0.
        Assert.Equal(floaty ? 0 : 0.5f, st.transform.position.y);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFireSourceSetsOnlyAGasolineSoakedBabyOnFire(bool soaked)
    {
        var st = Baby();
        // The soak goes through the same ToggleGasoline RPC the game sends, with the flag from the
        // row, before the baby is moved onto the fire source.
        st.GetComponent<PhotonView>().RPC("ToggleGasoline", PhotonTargets.All, soaked);
        st.transform.position = GameObject.Find("FireSource").transform.position;
        Host.Step();
        Assert.Equal(soaked, st.cooking && st.fireStuff.activeSelf);
        // Achievement11 is earned only when the soaked baby catches fire.
        Assert.Equal(soaked ? 1 : 0, PlayerPrefs.GetInt("Achievement11"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("FireOff")]
    [InlineData("GasolineClean")]
    public void LaserCookSetsTheBabyOnFireAndFireOffOrGasolineCleanPutsItOut(string rpc)
    {
        var st = Baby();
        // LaserCook needs no soaking beforehand: it sets isGasoline itself, along with the fire
        // object.
        st.LaserCook();
        Assert.True(st.isGasoline && st.fireStuff.activeSelf);
        Assert.Equal(1.25f, st.yellSound.pitch);
        Assert.True(st.tempSiz);
        // Either RPC clears cooking, gasoline, the fire object and tempSiz together, and the
        // colour returns to the healthy one.
        st.GetComponent<PhotonView>().RPC(rpc, PhotonTargets.All);
        Host.Step();
        Assert.False(st.cooking || st.isGasoline || st.fireStuff.activeSelf || st.tempSiz);
        Assert.Equal(st.startColor, st.healthyColor);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StatusTextsShowTheWorstBandHealthOxygenAndTemperature()
    {
        var st = Baby();
        (st.sickness, st.heat, st.drownness) = (21, 30, 50);
        Host.Step();
        var t = st.GetComponentInChildren<BabyStatusText>();
        Assert.Contains(t.statusTxt.text, new[] { "Status: Okay", "Status: Fussy" });
        // Health here is 100 - 21 = 79.0. Oxygen reads 50.7% rather than 50% because drownness has
        // already recovered a little during the step.
        Assert.Equal("Health: 79.0%", t.healthTxt.text);
        Assert.Equal("Oxygen: 50.7%", t.oxyTxt.text);
        Assert.Equal("Temperature 100.4 F", t.tempTxt.text);
        // Freezing counts as much as burning.
        st.heat = -85;
        Host.Step();
        // Substring(8) drops the eight-character "Status: " prefix, leaving the phrase to look up
        // in t.horrible.
        Assert.Contains(t.statusTxt.text.Substring(8), t.horrible);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Band edges are exclusive: a sickness of exactly 20 still reads from the perfect list while
    /// 20.5 moves to good, and the half-point rows probe 40, 60 and 80 the same way.
    /// </summary>
    [Theory]
    [InlineData(20, 0)]
    [InlineData(20.5f, 1)]
    [InlineData(40.5f, 2)]
    [InlineData(60.5f, 3)]
    [InlineData(80.5f, 4)]
    public void StatusBandsStartAboveTwentyFortySixtyAndEighty(float sickness, int band)
    {
        var st = Baby();
        st.sickness = sickness;
        Host.Step();
        var t = st.GetComponentInChildren<BabyStatusText>();
        Assert.Contains(t.statusTxt.text.Substring(8), new[] { t.perfect, t.good, t.okay, t.bad, t.horrible }[band]);
    }
}
