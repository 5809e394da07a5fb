/*
 * Feeds simulated player-1 buttons and an axis into the offline scene. Use1 first picks up a
 * bottle into the dad's left hand and then opens the door, Vertical1 reaches the player's yAxis,
 * and Menu1 opens the first menu and halts that player's input.
 */
using StandIns;
using UnityEngine;
using Xunit;

// The player's input, handed on by ActionInput, drives its player.
public class InputTests : SceneTest
{
    [Fact]
    public void InputPicksUpOpensMovesAndOpensTheMenu()
    {
        var (dad, _) = Offline();
        var bottle = PhotonNetwork.Instantiate("Bottle", new Vector3(0, 2.6f, 1.5f), Quaternion.identity, 0);
        Host.Step();
        Host.PressButton("Use1");
        Host.Step();
        Assert.Equal("LeftDadHoldPos", bottle.transform.parent.name);
        Assert.Same(bottle, dad.GetComponent<DadItemTargeting>().leftItem);
        Host.PressButton("Use1");
        Host.Step();
        Assert.True(GameObject.Find("Door").GetComponent<Door>().state);

        Host.SetAxis("Vertical1", 1);
        Host.Step();
        Assert.Equal(1, s.net.player1Input.myPlayer.yAxis);
        Host.PressButton("Menu1");
        Host.Step();
        Assert.True(s.inGameMenu.menus[0].activeSelf);
        Assert.True(s.net.player1Input.myPlayer.haltInput);
        Assert.Empty(Host.Errors);
    }
}
