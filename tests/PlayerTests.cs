/*
 * Spawns players offline or joins a room, drives buttons, axes and time through Host, and checks
 * the camera heights, collider sizes, animator flags, rpc targets, synced poses, fades and scene
 * effects that result. Every test ends by requiring that no errors were logged.
 */
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The dad's crouch, animator and stab, the network smoothing, the fader and the effects.
public class PlayerTests : SceneTest
{
    [Theory]
    [InlineData("Crouch1", 0.6f, -9, 2.8f)]
    [InlineData("Crouch1", 0.6f, 3.3f, 1.4f)]
    [InlineData("Prone1", 0, -9, 2.8f)]
    [InlineData("Prone1", 0, 3.9f, 1)]
    public void CrouchAndProneLowerTheCameraAndTheDadStandsOnlyWithRoomAbove(string button, float camY, float aboveY, float height)
    {
        var (dad, _) = Offline();
        // A box placed at aboveY: at -9 it lies below the dad, who stands back up to height 2.8;
        // at 3.3 or 3.9 it blocks standing, and the crouched height 1.4 or the prone height 1
        // remains.
        new GameObject().AddComponent<BoxCollider>().transform.position = new Vector3(0, aboveY, 0);
        var cc = dad.GetComponent<CharacterController>();
        var y0 = dad.transform.GetChild(0).localPosition.y;
        Host.SetButton(button, true);
        Host.Step();
        Assert.Equal(camY, dad.transform.GetChild(0).localPosition.y, 3);
        Assert.Equal(camY > 0 ? 1.4f : 1, cc.height);
        Host.SetButton(button, false);
        Host.Step();
        Assert.Equal(height, cc.height);
        // Standing returns the camera to its first height y0; a blocked dad keeps it at camY.
        Assert.Equal(height == 2.8f ? y0 : camY, dad.transform.GetChild(0).localPosition.y, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DadAnimatorShowsMovingRunningAndProneFromTheInput()
    {
        var (dad, _) = Offline();
        var a = dad.transform.GetChild(1).GetComponent<Animator>();
        Host.SetAxis("Horizontal1", 0.2f);
        Host.SetButton("Run1", true);
        Host.SetButton("Prone1", true);
        Host.Step();
        Assert.True(a.GetBool("isMoving") && a.GetBool("isRunning") && a.GetBool("isProne"));
        // An axis of 0.05 counts as not moving, while 0.2 counts as moving.
        Host.SetAxis("Horizontal1", 0.05f);
        Host.SetButton("Run1", false);
        Host.SetButton("Prone1", false);
        Host.Step();
        Assert.False(a.GetBool("isMoving") || a.GetBool("isRunning") || a.GetBool("isProne"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("Knife", true)]
    [InlineData("hammer", false)]
    public void KnifeUsedOnTheDadPlaysTheStabOnAllClients(string item, bool stabbed)
    {
        var (dad, baby) = Offline();
        Hold(baby, item);
        // The baby is placed 1.5 units ahead of the dad on z and turned 180 degrees to face it.
        baby.transform.position = dad.transform.position + new Vector3(0, 0, 1.5f);
        baby.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Step();
        Host.PressButton("Use2");
        Host.Step();
        // The use is sent to all clients; only the knife plays the dad's sound and shows the stab
        // message.
        Assert.Equal(PhotonTargets.All, Host.SentRpcs.Single(r => r.method == "RPCUseInteract").targets);
        Assert.Equal(stabbed, dad.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(stabbed ? "You have been stabbed!" : "", GameObject.Find("CenterSmall").GetComponent<Text>().text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RemoteCopyEasesTowardItsLastSyncedPoseUnlessTurnedOff()
    {
        Host.AddRoom("R", 4);
        s.net.ConnectToPhoton();
        Host.Step();
        PhotonNetwork.JoinRoom("R");
        var sk = GameObject.Find("Pool Skimmer00365");
        var to = new Vector3(6, 1, 18);
        // Feeds a reading stream holding the target position and rotation, as a remote update
        // would.
        sk.GetComponent<NetworkMovementRB>().OnPhotonSerializeView(new PhotonStream(false, new object[] { to, Quaternion.identity }), new PhotonMessageInfo());
        sk.SendMessage("TurnOff");
        var at = sk.transform.position;
        Host.Step();
        // While turned off, the object holds its place.
        Assert.Equal(at, sk.transform.position);
        sk.SendMessage("TurnOn");
        Host.Step();
        // Each step covers a sixth of the remaining gap, and after a second of steps the gap is
        // under 0.01.
        Assert.Equal(at + (to - at) / 6, sk.transform.position);
        Host.Run(1);
        Assert.True(Vector3.Distance(to, sk.transform.position) < 0.01f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FadeWaitsItsDelayFadesOutThenASecondCallFadesInAndLoadsLevelOne()
    {
        var img = s.net.fader.GetComponent<Image>();
        s.net.fader.GetComponent<ImgFade>().fadeDelay = 1;
        s.net.fader.SendMessage("Fade");
        // With fadeDelay 1 the alpha is still 0 at 0.9 seconds and near 0.2 at 1.2.
        Host.Run(0.9f);
        Assert.Equal(0, img.color.a);
        Host.Run(0.3f);
        Assert.Equal(0.2f, img.color.a, 1);
        Host.Run(1);
        s.net.fader.SendMessage("LoadOnFade");
        // The second Fade runs back the other way after the same delay, so 1.2 seconds in the
        // alpha is near 0.8; level 1 loads only when the fade ends.
        s.net.fader.SendMessage("Fade");
        Host.Run(1.2f);
        Assert.Equal(0.8f, img.color.a, 1);
        Assert.Equal(-1, Application.loadedLevel);
        Host.Run(1);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Application.quitCalled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SunTurnsAHundredDegreesInTenMinutesAndTheFocusFollowsTheCameraRay()
    {
        Offline();
        Host.Run(5);
        // After five seconds the focus helper sits at (0, 2.6, 2.5).
        Assert.True(Vector3.Distance(new Vector3(0, 2.6f, 2.5f), GameObject.Find("DOFHelper").transform.position) < 0.01f);
        // 600 seconds, ten minutes, turn the sun 100 degrees from identity.
        Host.Run(600, 1);
        Assert.Equal(100, Quaternion.Angle(Quaternion.identity, GameObject.Find("Sun").transform.rotation), 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EffectsHideAtAwakeFixLocalZNeverSleepSpringAfterTheParentAndGoInTime()
    {
        var g = GameObject.Find("Cord Segment");
        var rb = g.GetComponent<Rigidbody>();
        var d = new GameObject().AddComponent<DestroyTimer>();
        d.timeToDestroy = 1;
        d.afterSound = Host.Prefab("Sound");
        Host.Step();
        Assert.False(GameObject.Find("HideObjects").GetComponent<HideObjects>().objsToHide[0].activeSelf);
        Assert.Equal(-2.901361f, GameObject.Find("Sliding Panel").transform.localPosition.z);
        Assert.Equal(0f, rb.sleepThreshold);
        // The cord segment has left its parent and is then seen moving within 0.3 seconds.
        Assert.Null(g.transform.parent);
        var at = g.transform.position;
        Host.Run(0.3f);
        Assert.NotEqual(at, g.transform.position);
        Host.Run(0.8f);
        // After 1.1 seconds the timer set to 1 has destroyed its object and left the afterSound
        // prefab in the scene.
        Assert.False(d);
        Assert.NotNull(GameObject.Find("Sound(Clone)"));
        Assert.Empty(Host.Errors);
    }
}
