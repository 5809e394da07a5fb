/*
 * Exercises the interactive parts of the house with the offline dad. Use places him and turns him
 * to a yaw so that his camera sits at a chosen point, steps once and calls DadItemTargeting.Use.
 * Tests then read the objects' state, tags, names and rotations, the action text and the RPCs sent
 * to all players. Off gives in degrees how far a rotation is from a given x or z pose, so 0 means
 * the pose has been reached. xUnit builds a new instance, and so a new offline scene through the
 * constructor, for each test.
 */
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The house's doors, knobs, cabinets, oven knob, TV and props, used by the dad through his targeting.
public class HouseTests : SceneTest
{
    readonly GameObject dad;
    public HouseTests() { dad = Offline().dad; }

    // The dad's camera at (x, y, z) looking along yaw; one step to see, then Use.
    void Use(float x, float y, float z, float yaw = 0)
    {
        // The camera sits 1.2 m above the dad, so lowering him by that much puts his eyes at (x,
        // y, z).
        dad.transform.position = new Vector3(x, y - 1.2f, z);
        dad.transform.rotation = Quaternion.Euler(0, yaw, 0);
        Host.Step();
        dad.GetComponent<DadItemTargeting>().Use();
    }
    static string Said => GameObject.Find("ActionText").GetComponent<Text>().text;
    static T F<T>(string n) => GameObject.Find(n).GetComponent<T>();
    /// <summary>
    /// Euler(x, 0, z) is the expected pose; for example, the result is 0 once a door has swung
    /// fully to z = 92.
    /// </summary>
    static float Off(Transform t, float x, float z = 0) => Quaternion.Angle(Quaternion.Euler(x, 0, z), t.rotation);
    static int Sent(string m) => Host.SentRpcs.Count(r => r.method == m && r.targets == PhotonTargets.All);

    /// <summary>
    /// The swing follows the viewer's side: from 0.3 m left of the front door it opens to z = 92
    /// and from 0.3 m right to -92, while the back door opens to -92 from the left.
    /// </summary>
    [Theory]
    [InlineData("Door", -0.3f, 92)]
    [InlineData("Door", 0.3f, -92)]
    [InlineData("Back Door", -0.3f, -92)]
    public void DoorSwingsAwayFromTheViewerAndShuts(string name, float x, float angle)
    {
        var d = F<Door>(name);
        var p = d.transform.position;
        Use(p.x + x, p.y, p.z - 1.5f);
        Host.Run(1);
        Assert.True(d.state && d.occPortal.open);
        Assert.Equal(0, Off(d.transform, 0, angle), 0);
        Use(p.x + x, p.y, p.z - 1.5f);
        Host.Run(1);
        Assert.False(d.state || d.occPortal.open);
        Assert.Equal(0, Off(d.transform, 0), 0);
        // Opening and closing each send one RPCInteract to all players, two in total.
        Assert.Equal(2, Sent("RPCInteract"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("Door", "DoorKnob")]
    [InlineData("Back Door", "BackDoorKnob")]
    public void KnobLocksTheDoorOnceAndUnlocksIt(string name, string knob)
    {
        var d = F<Door>(name);
        var k = GameObject.Find(knob).transform;
        var (x, y) = (d.transform.position.x, d.transform.position.y);
        var v = d.GetComponent<PhotonView>();
        // Standing 0.4 m to the right aims at the knob. The Locked RPC is then called directly,
        // and the test expects the "(Locked)" name, the Turn Off tag and the knob turned 90
        // degrees.
        Use(x + 0.4f, y, 1.5f);
        Host.Step();
        v.RPC("Locked", PhotonTargets.All);
        Assert.Equal(name + " (Locked)", d.name);
        Assert.Equal("Turn Off", k.tag);
        Assert.Equal(0, Off(k, 0, 90), 0);
        // Aimed at the door itself, Use leaves it shut and shows the locked message.
        Use(x, y, 1.5f);
        Assert.False(d.state);
        Assert.Equal("This Door is Locked", Said);
        Use(x + 0.4f, y, 1.5f);
        Host.Step();
        // Unlocking restores the plain name, the Turn On tag and the knob's zero angle.
        v.RPC("Unlocked", PhotonTargets.All);
        Assert.Equal(name, d.name);
        Assert.Equal("Turn On", k.tag);
        Assert.Equal(0, Off(k, 0), 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CabinetOpensAndClosesWithSounds()
    {
        var c = F<Cabinet4>("Cabinet");
        // From (-3, 1, 3.5) the dad aims at Cabinet. Opening sets the tag to Close for the next
        // Use and spawns a Sound object that is gone after 1.2 s.
        Use(-3, 1, 3.5f);
        Assert.Equal("Close", c.tag);
        Assert.NotNull(GameObject.Find("Sound(Clone)"));
        Host.Run(1.2f);
        Assert.Null(GameObject.Find("Sound(Clone)"));
        Assert.Equal(0, Off(c.transform, 0, -92), 0);
        Use(-3, 1, 3.5f);
        // After 0.7 s the cabinet reads closed, tagged Open and back at zero angle, with a new
        // sound spawned.
        Host.Run(0.7f);
        Assert.False(c.state);
        Assert.Equal("Open", c.tag);
        Assert.NotNull(GameObject.Find("Sound(Clone)"));
        Assert.Equal(0, Off(c.transform, 0), 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OpenDependentCabinetBlocksOpeningNotClosing()
    {
        var c = F<Cabinet4>("Cabinet");
        Use(-3, 1, 3.5f);
        // Cabinet is opened first and Cabinet2 after it. Closing Cabinet still works, but opening
        // it again is refused while Cabinet2 stays open.
        F<Cabinet4>("Cabinet2").DadInteract();
        Use(-3, 1, 3.5f);
        Assert.False(c.state);
        Use(-3, 1, 3.5f);
        Assert.False(c.state);
        Assert.Equal("You can't open this cabinet!", Said);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CabinetLocksShutUnlocksOpenPermaLocksAndDadIgnoresLocks()
    {
        var c = F<Cabinet4>("Cabinet");
        Use(-3, 1, 3.5f);
        c.SendMessage("LockCabinet");
        // Locking an open cabinet shuts it; the repeated LockCabinet must change nothing further.
        c.SendMessage("LockCabinet");
        Assert.False(c.state);
        Assert.Equal("Cabinet (Locked)", c.name);
        Use(-3, 1, 3.5f);
        Assert.False(c.state);
        Assert.Equal("This Cabinet is Locked", Said);
        // Unlocking sets it open again and removes the "(Locked)" suffix.
        c.SendMessage("UnlockCabinet");
        Assert.True(c.state);
        Assert.Equal("Cabinet", c.name);
        // A permanent lock shuts it and holds against Use from a second spot facing -90 degrees,
        // while DadInteract still opens it.
        c.PermaLockCabinet();
        Assert.False(c.state);
        Use(-2.4f, 1, 5, -90);
        Assert.False(c.state);
        c.DadInteract();
        Assert.True(c.state);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OvenKnobTurnsTheGrillAndTriggerCabinetLocksItOn()
    {
        var k = F<Oven>("OvenKnob");
        var grill = F<CookingArea>("Grill");
        Use(3.6f, 1, 5.5f);
        // After 0.5 s the knob has turned to z = 90 and the grill can cook; a second Use turns it
        // off at once.
        Host.Run(0.5f);
        Assert.True(grill.canCook);
        Assert.Equal(0, Off(k.transform, 0, 90), 0);
        Use(3.6f, 1, 5.5f);
        Assert.False(grill.canCook);
        // Moving the steak to (3, 0.5, 8.8) locks the oven cabinet for good and removes
        // CabinetTrigger, after which the knob still turns the grill back on.
        GameObject.Find("Raw Steak00401").transform.position = new Vector3(3, 0.5f, 8.8f);
        Host.Step();
        Assert.True(F<Cabinet4>("Oven Cabinet (Locked)").permaLocked);
        Assert.Null(GameObject.Find("CabinetTrigger"));
        Use(3.6f, 1, 5.5f);
        Assert.True(k.state && grill.canCook);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TvSwitchesToTheBabyCameraAndBack()
    {
        var t = F<TV>("TV");
        var r = t.GetComponent<MeshRenderer>();
        // From (-6, 1, 0), facing -90 degrees, the dad aims at the TV. Each Use swaps between the
        // baby camera with camMats and the normal materials, flipping the tag.
        Use(-6, 1, 0, -90);
        Assert.True(t.babyCam.activeSelf);
        Assert.Same(t.camMats[0], r.materials[0]);
        Assert.Equal("Turn Off", t.tag);
        Use(-6, 1, 0, -90);
        Assert.False(t.babyCam.activeSelf);
        Assert.Same(t.normMats[0], r.materials[0]);
        Assert.Equal("Turn On", t.tag);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ToiletTurnsItsLidSentToAllOrLocally(bool local)
    {
        var lid = GameObject.Find("Toilet Lid").transform;
        // With localSend the lid still turns but no RPCInteract2 goes to all players; otherwise
        // one is sent.
        F<InteractSendMessage>("Toilet").localSend = local;
        Use(8, 0.5f, 6.5f);
        Host.Run(1);
        Assert.Equal("Turn On", lid.tag);
        Assert.Equal(0, Off(lid, -90), 0);
        Assert.Equal(local ? 0 : 1, Sent("RPCInteract2"));
        Use(8, 0.5f, 6.5f);
        Host.Run(1);
        Assert.Equal("Turn Off", lid.tag);
        // Closing is checked to within 5 degrees rather than exactly.
        Assert.True(Off(lid, 0) < 5);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BouncingLidSwingsBackByItself()
    {
        var lid = GameObject.Find("Toilet Lid").transform;
        // With bounceBack the lid is at -90 degrees after 1 s and, 1.5 s later, is within 5
        // degrees of closed and tagged Turn Off without a second Use.
        lid.GetComponent<InteractRot>().bounceBack = true;
        Use(8, 0.5f, 6.5f);
        Host.Run(1);
        Assert.Equal(0, Off(lid, -90), 0);
        Host.Run(1.5f);
        Assert.Equal("Turn Off", lid.tag);
        Assert.True(Off(lid, 0) < 5);
    }

    [Fact]
    public void MicrowaveButtonIgnoresPressesWhileMoving()
    {
        // Two Uses at once and a third 0.3 s later send only two RPCInteract, so the press made
        // while the button was moving is dropped.
        Use(5.5f, 1, 6.5f);
        Use(5.5f, 1, 6.5f);
        Assert.True(F<AudioSource>("Microwave Button").isPlaying);
        Host.Run(0.3f);
        Use(5.5f, 1, 6.5f);
        Assert.Equal(2, Sent("RPCInteract"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ToasterPlugUnplugsOnUseAndBeyondFour()
    {
        var plug = F<ToasterPlug>("Toaster Plug");
        var socket = GameObject.Find("Socket").transform;
        // After one step the plug sits at (6, 0.371, 10.15); Use from 1.15 m in front unplugs it.
        Host.Step();
        Assert.Equal(new Vector3(6, 0.371f, 10.15f), plug.transform.position);
        Use(6, 0.371f, 9);
        Assert.False(plug.isPlugged);
        // With the socket moved 2 m further along z, PlugIn does not leave the plug plugged after
        // the next step.
        socket.position += Vector3.forward * 2;
        plug.PlugIn(socket);
        Host.Step();
        Assert.False(plug.isPlugged);
        Assert.Empty(Host.Errors);
    }
}
