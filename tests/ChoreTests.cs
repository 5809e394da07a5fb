/*
 * Drives the house chores the way an online player does. Dad() starts an online session in the
 * given mode and spawns the ordinary dad or, in mode 3, the Dadlympian. UseAt and Move then place
 * him relative to named scene objects and call his ItemTargeting.Use to pick things up and put
 * them down. The tests read chore counters, the DadPowerUps score, the centre and power-up texts,
 * strike-through marks and achievements. Choose() seeds Unity's random generator so that
 * ChooseChores picks the same chores on every run.
 */
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The chores, done by a dad spawned online as the game spawns him, who carries things in his right
// hand through his targeting's Use().
public class ChoreTests : SceneTest
{
    GameObject Dad(int mode = 0)
    {
        Online(mode);
        // Mode 3 is the only mode that spawns through PlayerSpawnDadlympian; the tests use it for
        // the Dadlympics cases.
        if (mode == 3) s.net.PlayerSpawnDadlympian(); else s.net.PlayerSpawnDad();
        Host.Step();
        return s.net.playerObj;
    }

    // Stands 1 m before the thing and uses it, moves by (x, z), and uses again if put is set.
    static void UseAt(GameObject p, string thing, float x = 0, float z = 0, bool put = true)
    {
        // His eyes are 1.2 m above his position, so this puts them level with the thing and 1 m
        // before it along z. The step runs before Use so that the new position is seen.
        p.transform.position = GameObject.Find(thing).transform.position - new Vector3(0, 1.2f, 1);
        Host.Step();
        p.GetComponent<ItemTargeting>().Use();
        Move(p, x, z);
        // With put false the thing stays in hand after the move, which the tests use to carry it
        // into or out of an area.
        if (put) p.GetComponent<ItemTargeting>().Use();
    }

    static void Move(GameObject p, float x, float z)
    {
        p.transform.position += new Vector3(x, 0, z);
        Host.Step();
    }

    static Text T(string name) => GameObject.Find(name).GetComponent<Text>();

    // Chosen chores 2, 1, 0: all three.
    void Choose()
    {
        UnityEngine.Random.InitState(2);
        s.gsc.ChooseChores();
    }

    [Theory, InlineData(true), InlineData(false)]
    public void SteakHeldOnTheLitGrillCooksScoresForItsOwnerAndCompletesTheChoreOnce(bool mine)
    {
        var dad = Dad();
        if (!mine) // another player's dad, held where the test puts him
        {
            // A remote owner makes the dad someone else's, so cooking is expected to leave the
            // local score at 0.
            dad.GetComponent<PhotonView>().ownerId = Host.RemoteJoin().ID;
            dad.SendMessage("TurnOff");
        }
        var steak = GameObject.Find("Raw Steak00401");
        // A second raw steak, renamed 00402, is placed at (3, 1, 6) for the repeat at the end.
        Object.Instantiate(steak, new Vector3(3, 1, 6), Quaternion.identity).name = "Raw Steak00402";
        // The oven knob is used first to light the grill; the steak is then carried 1 m right and
        // 1 m forward and kept in hand.
        UseAt(dad, "OvenKnob", put: false);
        UseAt(dad, steak.name, 1, 1, false);
        Assert.Equal("Cooking for Baby!", T("CenterSmall").text);
        // The steak reads Rare at 7.9 s and Well-Done at 8.1 s, when it is also tagged Food and no
        // longer parented to the hand.
        Host.Run(7.9f);
        Assert.Equal("Rare Steak00401", steak.name);
        Host.Run(0.2f);
        Assert.Equal("Well-Done Steak00401", steak.name);
        Assert.Equal("Food", steak.tag);
        Assert.Null(steak.transform.parent);
        // Only the score and the power-up text depend on ownership; the Master Cook message and
        // Achievement0 appear for a remote dad too.
        Assert.Equal(mine ? 1 : 0, dad.GetComponent<DadPowerUps>().score);
        Assert.Equal(mine, T("PowerUpText").text != "");
        Assert.Equal("Master Cook!", T("CenterSmaller").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement0"));
        // The second steak is carried 2 m forward and put down. 8.1 s later it scores again for
        // the owner while CenterSmaller stays empty, so the chore message is not repeated.
        UseAt(dad, "Raw Steak00402", 0, 2);
        Host.Run(8.1f);
        Assert.Equal(mine ? 2 : 0, dad.GetComponent<DadPowerUps>().score);
        Assert.Equal("", T("CenterSmaller").text);
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData("Raw ", 10), InlineData("Cold ", 0)]
    public void GrillTracksRawRareAndWellNamedMeatInTenPlacesAndStartsTheChoreOnce(string name, int tracked)
    {
        var grill = GameObject.Find("Grill");
        // Eleven copies are placed in the grill; the last is named "Steak000010" because the index
        // is appended after four zeros.
        for (int i = 0; i < 11; i++)
            Object.Instantiate(GameObject.Find("Raw Steak00401"), grill.transform.position, Quaternion.identity).name = name + "Steak0000" + i;
        Host.Step();
        // Raw names fill ten places, so the eleventh copy is left untracked, and names starting
        // "Cold " match none. Count(m => m) counts only places holding a live object. "blerg" is
        // logged tracked / 10 times: once for raw meat, never for cold.
        Assert.Equal(tracked, grill.GetComponent<CookingArea>().meatInPan.Count(m => m));
        Assert.Equal(tracked / 10, Host.Log.Count(l => l == "blerg"));
        Assert.Empty(Host.Errors);
    }

    [Theory, InlineData(0), InlineData(3)]
    public void PlatesCountInAndOutOfTheRackAndBothCompleteTheDishChore(int mode)
    {
        var dad = Dad(mode);
        var powerUps = dad.GetComponent<DadPowerUps>();
        var rack = GameObject.Find("Dish Rack");
        var count = rack.GetComponent<DishwareCount>();
        Choose();
        // Carrying Plate0 2 m forward into the rack counts it while it is still in hand. Only the
        // Dadlympics dad earns a point for it, since mode / 3 gives 0 or 1.
        UseAt(dad, "Plate0", 0, 2, false);
        Assert.Equal(1, count.curDishCount);
        Assert.Equal(mode / 3, powerUps.score);
        Assert.Equal("Put all the dishes away!", T("CenterSmall").text);
        // Carrying it back out uncounts it and takes the point back.
        Move(dad, 0, -2);
        Assert.Equal(0, count.curDishCount);
        Assert.Equal(0, powerUps.score);
        Move(dad, 0, 2);
        // Back in the rack, the plate is put down there before Plate1 is carried in 1 m right and
        // 2 m forward.
        dad.GetComponent<ItemTargeting>().Use();
        UseAt(dad, "Plate1", 1, 2, false);
        Assert.Equal("Chore Completed", T("CenterBig").text);
        Assert.NotEqual("", T("PowerUpText").text);
        // Two plates complete the chore. The score is mode * 2 / 3 with integer division: 0 for
        // mode 0 and 2 for mode 3.
        Assert.Equal(mode * 2 / 3, powerUps.score);
        Assert.True(s.gsc.strikeThrough[count.choreNumber].gameObject.activeSelf);
        // Once the chore is done the rack's DishTrigger is gone, so carrying Plate1 back out
        // leaves the count at 2.
        Move(dad, 0, -2);
        Assert.Null(rack.GetComponent<DishTrigger>());
        Assert.Equal(2, count.curDishCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LeavesCarriedOutOfThePoolCompleteTheChoreAndOneFallingBackCostsAPoint()
    {
        var dad = Dad();
        var powerUps = dad.GetComponent<DadPowerUps>();
        var pool = GameObject.Find("Pool").GetComponent<PoolChore>();
        Choose();
        // A baby's Use takes no right-hand item.
        var baby = PhotonNetwork.Instantiate("babyObj", new Vector3(0, -1.3f, 19), Quaternion.identity, 0);
        Host.Step();
        baby.GetComponent<ItemTargeting>().Use();
        Move(baby, 0, -3);
        // The baby carried nothing out, so both leaves still count.
        Assert.Equal(2, pool.curPoolObjCount);
        // A leaf carried 3 m back out of the pool lowers the count and scores a point; bringing it
        // back in reverses both.
        UseAt(dad, "Leaf0", 0, -3, false);
        Assert.Equal(1, pool.curPoolObjCount);
        Assert.Equal(1, powerUps.score);
        Assert.Equal("Skim the pool!", T("CenterSmall").text);
        Move(dad, 0, 3);
        Assert.Equal(2, pool.curPoolObjCount);
        Assert.Equal(0, powerUps.score);
        Move(dad, 0, -3);
        // Leaf0 is put down outside the pool before Leaf1 is carried out and put down, which
        // empties the pool and completes the chore for two points.
        dad.GetComponent<ItemTargeting>().Use();
        UseAt(dad, "Leaf1", 0, -3);
        Assert.Equal(2, powerUps.score);
        Assert.Equal("Chore Completed", T("CenterBig").text);
        Assert.NotEqual("", T("PowerUpText").text);
        Assert.True(s.gsc.strikeThrough[pool.choreNumber].gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InDadlympicsAPlayerWalkingThroughTheRackCountsNothing()
    {
        var dad = Dad(3);
        dad.transform.position = GameObject.Find("Dish Rack").transform.position;
        Host.Step();
        // Walking 9 m along z straight through the rack must not count the Dadlympian as a dish.
        Move(dad, 0, 9);
        Assert.Equal(0, GameObject.Find("Dish Rack").GetComponent<DishwareCount>().curDishCount);
        Assert.Empty(Host.Errors);
    }

    // No one skims them: a leaf drifting out and back leaves the count as it was, and the last
    // one out completes the chore for no one.
    [Fact]
    public void InDadlympicsLeavesDriftingOutCountOutWithNoDoer()
    {
        Dad(3);
        var pool = GameObject.Find("Pool").GetComponent<PoolChore>();
        var leaf = GameObject.Find("Leaf0").transform;
        leaf.position += Vector3.up * 3;
        Host.Step();
        leaf.position -= Vector3.up * 3;
        Host.Step();
        Assert.Equal(2, pool.curPoolObjCount);
        foreach (var l in new[] { "Leaf0", "Leaf1" }) GameObject.Find(l).transform.position += Vector3.up * 3;
        Host.Step();
        Assert.True(pool.isDone);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InDadlympicsLeavesPushedOutCreditTheSkimmersHolder()
    {
        var dad = Dad(3);
        // The dad takes the skimmer and keeps it in hand, so leaves that leave the pool next are
        // credited to its holder.
        UseAt(dad, "Pool Skimmer00365", put: false);
        // The skimmer's push, which the stand-in's physics does not do.
        foreach (var leaf in new[] { "Leaf0", "Leaf1" }) GameObject.Find(leaf).transform.position += Vector3.up * 3;
        Host.Step();
        // Each of the two leaves scores a point, and the leaf records the holder's name as
        // choreDoer.
        Assert.Equal(2, dad.GetComponent<DadPowerUps>().score);
        Assert.Equal(dad.name, GameObject.Find("Leaf1").GetComponent<iHoldables>().choreDoer);
        Assert.True(GameObject.Find("Pool").GetComponent<PoolChore>().isDone);
        Assert.NotEqual("", T("PowerUpText").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MicrowaveReusesAndGrowsItsSlotsStartsThePillChoreOnceAndCooksWhatIsInside()
    {
        var dad = Dad();
        var micro = GameObject.Find("Microwave").GetComponent<InsideMicrowave>();
        GameObject pill = GameObject.Find("Pill Bottle"), popcorn = GameObject.Find("Popcorn");
        // Carrying the pill 0.5 m right and 1.5 m forward into the microwave starts the pill
        // chore; the text is then cleared so that a repeat would show.
        UseAt(dad, "Pill Bottle", 0.5f, 1.5f, false);
        Assert.Equal("Nuke that pill!", T("CenterSmall").text);
        T("CenterSmall").text = "";
        // Carried back out and put down, the pill leaves the microwave, so the popcorn put in next
        // takes the only entry rather than a second one.
        Move(dad, 0, -1.5f);
        dad.GetComponent<ItemTargeting>().Use();
        UseAt(dad, "Popcorn", -0.5f, 1.5f);
        Assert.Equal(new[] { popcorn }, micro.items);
        // The pill put in again is added after the popcorn, and CenterSmall stays empty, so the
        // pill chore starts only once.
        UseAt(dad, "Pill Bottle", 0, 1.5f);
        Assert.Equal(new[] { popcorn, pill }, micro.items);
        Assert.Equal("", T("CenterSmall").text);
        micro.SendMessage("CookEnded", 30); // as the microwave's timer would, which the project lacks
        // CookEnded with 30 sets cookedTime to 30 on every item inside.
        Assert.Equal(30, pill.GetComponent<Microwavable>().cookedTime);
        Assert.Equal(30, popcorn.GetComponent<Microwavable>().cookedTime);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BreakingDadTurnsTheDadGreenOnceAndLetsHimEatEveryEatObject()
    {
        var dad = Dad();
        var steak = GameObject.Find("Raw Steak00401");
        dad.SendMessage("MakeSick"); // as eating would, which the project lacks
        Host.Step();
        // The dad's sickness turns his third skin material green, announces the power-up and
        // retags eatable things such as the steak and the pill bottle as DadEat.
        Assert.Equal(Color.green, dad.GetComponent<BreakingDad>().dadSkin.materials[2].color);
        Assert.Equal("Power up earned: Breaking Dad", T("CenterSmall").text);
        Assert.Equal("DadEat", steak.tag);
        Assert.Equal("DadEat", GameObject.Find("Pill Bottle").tag);
        Assert.Null(steak.GetComponent<Fork>());
        // Resetting the steak's tag and making the dad sick again leaves it as Eat, so the
        // retagging happens only the first time.
        steak.tag = "Eat";
        dad.SendMessage("MakeSick");
        Assert.Equal("Eat", steak.tag);
        Assert.Empty(Host.Errors);
    }
}
