using StandIns;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from the example's scene, loaded as the engine loads it (Awake and Start run).
public abstract class SceneTest
{
    protected readonly Scene s = Scene.Build();
    protected SceneTest() { Host.Step(); }

    // Offline split screen, as the menu starts it: player 1 the dad, player 2 the baby.
    protected (GameObject dad, GameObject baby) Offline()
    {
        s.net.PhotonOfflineMode();
        s.net.CreateOfflineGame();
        Host.Step();
        return (s.net.player1Input.myPlayer.gameObject, s.net.player2Input.myPlayer.gameObject);
    }

    // Spawns an item in front of a player's eyes and picks it up with its use button (dad 1, baby 2).
    protected static GameObject Hold(GameObject p, string item)
    {
        var cam = p.transform.GetChild(0);
        var g = PhotonNetwork.Instantiate(item, cam.position + cam.forward * 1.5f, Quaternion.identity, 0);
        Host.Step();
        Host.PressButton(p.name[0] == 'D' ? "Use1" : "Use2");
        Host.Step();
        return g;
    }

    // Connected to the game server and in a room of the given mode, as its master client.
    protected void Online(int mode)
    {
        s.net.curGameMode = mode;
        s.net.ConnectToPhoton();
        Host.Step();
        PhotonNetwork.CreateRoom("Room", new RoomOptions { maxPlayers = 4 }, null);
    }
}
