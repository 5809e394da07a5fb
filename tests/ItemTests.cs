/*
 * Spawns or holds items in the offline scene and uses them with the host's buttons, the 1 buttons
 * acting for the dad and the 2 buttons for the baby. Tests then check hold positions, targeting,
 * weapon effects on BabyStats and FirstPersonController, object lifetimes and where the item
 * spawner places things. Hold comes from the shared scene base. Baby2 adds a second baby as a
 * target, and LookDown aims the dad's camera at the baby 2 m ahead.
 */
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// Items, weapons, traps and the item spawner, used as the players use them.
public class ItemTests : SceneTest
{
    // A second baby, three steps in front of the first.
    static GameObject Baby2() => PhotonNetwork.Instantiate("babyObj", new Vector3(0, 0.5f, 9), Quaternion.identity, 0);

    // The dad looks down at the baby before him.
    static void LookDown(GameObject dad, GameObject baby)
    {
        // The 45-degree pitch and the baby 2 m ahead put the baby in the dad's view, as the claw
        // tests need.
        dad.transform.GetChild(0).localRotation = Quaternion.Euler(45, 0, 0);
        baby.transform.position = new Vector3(0, 0.5f, 2);
        Host.Step();
    }

    [Fact]
    public void DadTakesTheBabysItemAndItsTool()
    {
        var (dad, baby) = Offline();
        var gun = Hold(baby, "Water Gun");
        Assert.Equal("LeftBabyHoldPos", gun.transform.parent.name);
        // Hold names the item with its view ID, padded to five digits.
        Assert.Equal("Water Gun" + gun.GetComponent<PhotonView>().viewID.ToString("00000"), gun.name);
        Assert.NotNull(GameObject.Find("Pool Skimmer00365"));
        dad.transform.position = new Vector3(0.4f, -0.7f, 5); // eyes at the baby's hand
        Host.Step();
        Host.PressButton("Use1");
        Host.Run(2 / 60f);
        Assert.Equal("Your Daddy took the Water Gun", GameObject.Find("ActionText").GetComponent<Text>().text);
        Assert.Equal("LeftDadHoldPos", gun.transform.parent.name);
        Assert.Same(gun, dad.GetComponent<DadItemTargeting>().leftItem);
        Assert.Null(baby.GetComponent<ItemTargeting>().leftItem);
        Assert.True(gun.GetComponent<WaterGun>().held);
        // Drop puts the item 0.05 m above the given point, here (5, 0.05, 5).
        gun.GetComponent<LeftHand>().Drop(new Vector3(5, 0, 5));
        Assert.Equal(new Vector3(5, 0.05f, 5), gun.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("Blaster")]
    [InlineData("Taser")]
    [InlineData("Laser Light")]
    [InlineData("Fire Extinguisher")]
    [InlineData("Water Gun")]
    [InlineData("hammer")]
    [InlineData("Grenade")]
    [InlineData("Turret")]
    [InlineData("Claw")]
    public void ToolIsHeldOnPickUpAndFreedWhenDropped(string item)
    {
        var (dad, _) = Offline();
        var g = Hold(dad, item);
        // The fourth MonoBehaviour is taken as the tool and read through dynamic, so every listed
        // item must expose a held member there.
        dynamic tool = g.GetComponents<MonoBehaviour>()[3];
        Assert.True(tool.held);
        // Only the laser light and the extinguisher have an effect object. It is switched on so
        // the drop can be seen to switch it off, and the null-conditionals skip this for the other
        // items.
        var fx = g.GetComponent<LaserLight>()?.effect ?? g.GetComponent<FireExtinguisher>()?.effect;
        fx?.SetActive(true);
        var at = g.transform.position;
        dad.SendMessage("DropLeftItem");
        Assert.False(tool.held);
        Assert.False(fx?.activeSelf ?? false);
        Assert.False(dad.GetComponent<FirstPersonController>().haltInput);
        Assert.Null(g.transform.parent);
        // Dropping frees input, unparents the item and leaves it 0.05 m above where it was held.
        Assert.Equal(at + new Vector3(0, 0.05f, 0), g.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GrenadeExplodesASecondAfterItsThrowPoisonsTheBabyInItsCloudAndGoes()
    {
        var (dad, baby) = Offline();
        baby.transform.position = new Vector3(0, 0.5f, 10.5f);
        var g = Hold(dad, "Grenade");
        // Item1 throws the held grenade: the hand is empty at once, nothing has gone off at 0.9 s,
        // smoke appears by 1.1 s, and the baby at z 10.5, inside the cloud, is sick a second
        // later.
        Host.PressButton("Item1");
        Host.Run(0.9f);
        Assert.Null(dad.GetComponent<DadItemTargeting>().leftItem);
        Assert.Null(GameObject.Find("Smoke(Clone)"));
        Assert.Equal(0, baby.GetComponent<BabyStats>().sickness);
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        Host.Run(1);
        Assert.True(baby.GetComponent<BabyStats>().sickness > 1);
        Host.Run(4.8f);
        // The grenade still exists at 6.9 s and is destroyed by 7.1 s, when Unity's bool
        // conversion on g reads false.
        Assert.True(g);
        Host.Run(0.2f);
        Assert.False(g);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SwordSwingsAbout112DegreesAndHitsABabyWalkingIntoIt()
    {
        var (_, baby) = Offline();
        var b2 = Baby2();
        var g = Hold(baby, "sword of light");
        // Item2 is the baby's item button; moving the second baby onto the sword after the swing
        // starts stands for a baby walking into it.
        Host.PressButton("Item2");
        Host.Step();
        b2.transform.position = g.transform.position;
        Host.Run(0.24f);
        // After 0.24 s more the blade is about 112.5 degrees from rest; 0.1 s later it is back at
        // identity, with the second baby hurt.
        Assert.Equal(112.5f, Quaternion.Angle(Quaternion.identity, g.transform.localRotation), 0);
        Host.Run(0.1f);
        Assert.Equal(Quaternion.identity, g.transform.localRotation);
        Assert.True(b2.GetComponent<BabyStats>().sickness > 0);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("hammer", false, 0.25f)]
    [InlineData("hammer", true, 1)]
    public void SwingHitsByTheWeaponsNameButNeverItsWielder(string weapon, bool wielder, float height)
    {
        var (_, baby) = Offline();
        var victim = wielder ? baby : Baby2();
        var g = Hold(baby, weapon);
        Host.PressButton("Item2");
        Host.Step();
        // The trigger message is sent directly with the victim's collider: the wielding baby is
        // skipped, while any other baby takes 2 sickness and is flattened to 0.25.
        g.SendMessage("OnTriggerEnter", victim.GetComponent<Collider>());
        Assert.Equal(wielder ? 0 : 2, victim.GetComponent<BabyStats>().sickness);
        Assert.Equal(height, victim.transform.localScale.y);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WaterGunSpraysABabyForTenSecondsButASkimmerNever(bool skimmer)
    {
        var (_, baby) = Offline();
        var b2 = Baby2();
        var w = Hold(baby, "Water Gun").GetComponent<WaterGun>();
        // With isSkimmer set, the gun neither sprays, hurts nor pushes.
        w.isSkimmer = skimmer;
        Host.PressButton("Item2");
        Host.Run(0.5f);
        Assert.Equal(!skimmer, w.waterEffect.activeSelf);
        Assert.Equal(!skimmer, b2.GetComponent<BabyStats>().sickness > 0);
        // When sprayed, the second baby, starting at z 9, is pushed past 9.5.
        Assert.Equal(!skimmer, b2.transform.position.z > 9.5f);
        Host.PressButton("Item2");
        Host.Step();
        Assert.False(w.isOn);
        // One press turns the gun off and a third turns it on again; it then shuts itself off
        // between 9.4 s and 9.6 s later.
        Host.PressButton("Item2");
        Host.Run(9.4f);
        Assert.Equal(!skimmer, w.isOn);
        Host.Run(0.2f);
        Assert.False(w.isOn || w.waterEffect.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HeldTurretTurnsWithoutWalkingAndBlastsABaby()
    {
        var (_, baby) = Offline();
        var b2 = Baby2();
        var t = Hold(baby, "Turret").GetComponent<Turrent>();
        // After a 0.3 s wait, one press fires one of three balls, which hits the second baby for 5
        // sickness.
        Host.Run(0.3f);
        Host.PressButton("Item2");
        Host.Run(0.3f);
        Assert.Equal(2, t.curBallCount);
        Assert.Equal(5, b2.GetComponent<BabyStats>().sickness);
        var fpc = baby.GetComponent<FirstPersonController>();
        // Holding the turret halts walking but still allows turning.
        Assert.True(fpc.haltInput && fpc.allowTurning);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TurretFiresEveryQuarterSecondWhileBallsLastReloadsAndSnapsHome()
    {
        var (dad, _) = Offline();
        var g = Hold(dad, "Turret");
        var t = g.GetComponent<Turrent>();
        // Six presses 0.3 s apart, with a 0.1 s gap after the second, send three Fire RPCs and
        // spend all three balls, leaving one after the fourth press.
        for (int i = 0; i < 6; i++)
        {
            Host.PressButton("Item1");
            Host.Run(i == 1 ? 0.1f : 0.3f);
            if (i == 3) Assert.Equal(1, t.curBallCount);
        }
        Assert.Equal(0, t.curBallCount);
        Assert.All(t.balls, b => Assert.False(b.activeSelf));
        Assert.Equal(3, Host.SentRpcs.Count(r => r.method == "Fire"));
        dad.SendMessage("DropLeftItem");
        Host.Step();
        // Dropped, the turret returns to startPos; three Reload RPCs refill it to three visible
        // balls.
        Assert.Equal(t.startPos, g.transform.position);
        for (int i = 0; i < 3; i++) g.GetComponent<PhotonView>().RPC("Reload", PhotonTargets.All);
        Assert.Equal(3, t.curBallCount);
        Assert.All(t.balls, b => Assert.True(b.activeSelf));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClawHoldsABabyInViewFifteenSecondsThenDropsItAndBreaks()
    {
        var (dad, baby) = Offline();
        var g = Hold(dad, "Claw");
        LookDown(dad, baby);
        // The claw grabs the baby in view. Its input stays halted through 14.9 s and is freed by
        // 15.1 s, when the baby is left at the dad's position and the claw is replaced by a Broken
        // Claw.
        Host.PressButton("Item1");
        Host.Run(14.9f);
        var fpc = baby.GetComponent<FirstPersonController>();
        Assert.True(fpc.haltInput);
        Host.Run(0.2f);
        Assert.False(fpc.haltInput);
        Assert.Equal(dad.transform.position, baby.transform.position);
        Assert.False(g);
        Assert.NotNull(GameObject.Find("Broken Claw(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClawSnapsEmptyWithoutABabyAndASecondPressDropsEarly()
    {
        var (dad, baby) = Offline();
        var g = Hold(dad, "Claw");
        // With no baby in view, a press only sends the claw effect and the claw survives. After
        // aiming at the baby, a press grabs it and a further press drops it within 0.1 s, breaking
        // the claw.
        Host.PressButton("Item1");
        Host.Run(0.5f);
        Assert.Contains(Host.SentRpcs, r => r.method == "RPCClawEffect");
        Assert.True(g);
        LookDown(dad, baby);
        Host.PressButton("Item1");
        Host.Run(1);
        Assert.True(baby.GetComponent<FirstPersonController>().haltInput);
        Host.PressButton("Item1");
        Host.Run(0.1f);
        Assert.False(baby.GetComponent<FirstPersonController>().haltInput);
        Assert.False(g);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StunTrapHoldsABabyOnceAndGoesAndALaserTrapSetsItOnFire()
    {
        var (_, baby) = Offline();
        var stun = PhotonNetwork.Instantiate("StunTrap", baby.transform.position, Quaternion.identity, 0);
        // The trap sits on the baby. Forward input on Vertical2 for 0.5 s leaves the baby at z 6
        // and the trap gone.
        Host.SetAxis("Vertical2", 1);
        Host.Run(0.5f);
        Assert.False(stun);
        Assert.Equal(6, baby.transform.position.z);
        var st = baby.GetComponent<BabyStats>();
        Assert.False(st.cooking);
        // A laser trap 2 m back along z sets the baby on fire and soaks it with gasoline.
        PhotonNetwork.Instantiate("LaserTrap", baby.transform.position - new Vector3(0, 0, 2), Quaternion.identity, 0);
        Host.Step();
        Assert.True(st.cooking && st.isGasoline && st.fireStuff.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The floor is centred at z 9: a baby at 8.6 slides to 12 and one at 9.4 slides to 6, the far
    /// end from where it started. At 1 s it is at the midpoint, for example (8.6 + 12) / 2 = 10.3.
    /// </summary>
    [Theory]
    [InlineData(8.6f, 12)]
    [InlineData(9.4f, 6)]
    public void SlipperyFloorSlidesABabyTwoSecondsToTheFarEndThenShocksIt(float z, float end)
    {
        var (_, baby) = Offline();
        PhotonNetwork.Instantiate("SlipperyFloor", new Vector3(0, 0.5f, 9), Quaternion.identity, 0);
        baby.transform.position = new Vector3(0, 0.5f, z);
        Host.Run(1);
        Assert.Equal((z + end) / 2, baby.transform.position.z, 1);
        Assert.Equal(0, baby.GetComponent<BabyStats>().heat);
        Host.Run(1.1f);
        Assert.Equal(end, baby.transform.position.z, 3);
        // Reaching the end shocks the baby, raising heat above zero and leaving smoke.
        Assert.True(baby.GetComponent<BabyStats>().heat > 0);
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PushDiesAwayAndTasingJerksTheBonesUntilThePoseIsRestored()
    {
        var (_, baby) = Offline();
        // A punch pushes the baby along +x beyond 1 m within a second, and the next second leaves
        // it where it was.
        baby.SendMessage("PunchBaby", Vector3.right);
        Host.Run(1);
        var x = baby.transform.position.x;
        Assert.True(x > 1);
        Host.Run(1);
        Assert.Equal(x, baby.transform.position.x, 2);
        var t = baby.transform.GetChild(1).GetComponent<TasedEffect>();
        // Setting tased turns bone startTrans3 away from identity with the animator off; clearing
        // it restores the bone and the animator.
        t.tased = true;
        Host.Step();
        Assert.NotEqual(Quaternion.identity, t.startTrans3.rotation);
        Assert.False(t.anim.enabled);
        t.tased = false;
        Host.Step();
        Assert.Equal(Quaternion.identity, t.startTrans3.rotation);
        Assert.True(t.anim.enabled);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// With chance 0 only the fixed items appear: the low-tier items, one key and the floaty. At
    /// 100 every chance-based item appears as well.
    /// </summary>
    [Theory]
    [InlineData(0, "Pool Skimmer,Bottle,Pacifier,Key,Floaty")]
    [InlineData(100, "Pool Skimmer,Bottle,Pacifier,Knife,hammer,Water Gun,Sponge,Key,Claw,Floaty")]
    public void SpawnerPutsLowTierItemsOnTheirSpotsOthersByChanceAndOneKey(int chance, string names)
    {
        var sp = GameObject.Find("ItemSpawner").GetComponent<ItemSpawner>();
        // The chances are set before Offline() starts the scene.
        sp.chanceOfSpawnMid = new[] { chance, chance, chance, chance };
        sp.specialSpawnChance = new float[] { chance };
        Offline();
        sp.SendMessage("SpawnUpstairsObjs");
        Host.Step();
        // Spawned items are the untagged objects with a LeftHand; name[..^5] strips the five-digit
        // view ID for comparison.
        var items = GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.GetComponent<LeftHand>()).ToList();
        Assert.Equal(names, string.Join(",", items.Select(g => g.name[..^5])));
        // Bottle and Pacifier, second and third in the list, sit on the two low-tier spots; the
        // key sits on one of the key spawns and the last item in the first upstairs drawer.
        Assert.Equal(sp.lowTierPos[0].transform.position, items[1].transform.position);
        Assert.Equal(sp.lowTierPos[1].transform.position, items[2].transform.position);
        Assert.Contains(items.Single(g => g.name.StartsWith("Key")).transform.position, sp.keySpawns.Select(k => k.position));
        Assert.Equal(sp.upstairsDrawers[0].position, items.Last().transform.position);
        Assert.Empty(Host.Errors);
    }
}
