/*
 * Drives the network manager, reached as s.net, by direct calls and by SendMessage with a method
 * name, then advances Host and checks Photon's lobby, room and send rates, the rpcs Host recorded,
 * the lists and labels, and which menu panels are active. Some tests connect through the Connect
 * helper. Others start through the Online and Offline helpers. Several tests act out both sides of
 * a match, first as the host and then as a newcomer after DisconnectGame. Most tests end by
 * requiring that Host.Errors stayed empty.
 */
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's buttons and the network's callbacks through PhotonNetworkManager.
public class NetworkTests : SceneTest
{
    /// <summary>
    /// Starts connecting and advances Host once, so the connection is done before a test changes
    /// lobby or creates a room.
    /// </summary>
    void Connect() { s.net.ConnectToPhoton(); Host.Step(); }
    /// <summary>
    /// Finds a scene object by name and takes its Text, for labels such as JoinError, AllScores,
    /// HGCountdown and ChatBox that the tests reach only by name.
    /// </summary>
    static Text T(string name) => GameObject.Find(name).GetComponent<Text>();

    [Fact]
    public void NameIsChosenOnceThenLoaded()
    {
        // Start has already drawn a name from dadNames, saved it under LobbyName and shown it in
        // the input field.
        Assert.Contains(s.net.lobbyName, s.net.dadNames);
        Assert.Equal(s.net.lobbyName, PlayerPrefs.GetString("LobbyName"));
        Assert.Equal(s.net.lobbyName, s.net.lobbyInputField.text);
        s.net.ChangeLobbyName("Bob");
        // With lobbyName cleared, a second Start shows Bob, so Start loads the stored name rather
        // than drawing a new one.
        s.net.lobbyName = "";
        s.net.Start();
        Assert.Equal("Bob", s.net.lobbyInputField.text);
        // An empty name falls back to a fresh pick from dadNames.
        s.net.ChangeLobbyName("");
        Assert.Contains(s.net.lobbyName, s.net.dadNames);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Both selectors run over modes 0 to 3 and wrap: up from 3 gives 0, down from 0 gives 3.
    /// </summary>
    [Theory]
    [InlineData("SetGameMode", "UpGameMode", 3, 0)]
    [InlineData("SetGameMode", "DownGameMode", 0, 3)]
    [InlineData("SetPriGameMode", "UpPriGameMode", 3, 0)]
    [InlineData("SetPriGameMode", "DownPriGameMode", 0, 3)]
    public void GameModesWrapAround(string set, string move, int start, int mode)
    {
        s.net.SendMessage(set, start);
        s.net.SendMessage(move);
        // The public and private selectors both write curGameMode; they differ only in their panel
        // list and label.
        bool pri = set.Contains("Pri");
        var panels = pri ? s.net.priGameModes : s.net.gameModes;
        Assert.Equal(mode, s.net.curGameMode);
        Assert.Equal(panels[mode].name, (pri ? s.net.priGameModeText : s.net.gameModeText).text);
        // Exactly one panel, the selected one, is left active.
        Assert.Equal(new[] { panels[mode] }, panels.Where(p => p.activeSelf));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// With isDad and devCommands on and keys 1, 3 and the case's key held, key 5 yields a player
    /// named Dad… and key 4 one named Bab….
    /// </summary>
    [Theory]
    [InlineData("5", "Dad")]
    [InlineData("4", "Bab")]
    public void DadConnectsMakesATwoPlayerGameAndDevKeysSpawn(string key, string player)
    {
        s.net.ConnectToPhoton();
        Host.Run(0.2f);
        // Only the order of these two lines is checked: a retry is logged before the connection
        // succeeds.
        Assert.Equal(new[] { "Retrying", "Connected" }, Host.Log.Where(l => l == "Retrying" || l == "Connected"));
        // Connecting sets both send rates to 15 per second.
        Assert.Equal(15, PhotonNetwork.sendRate);
        Assert.Equal(15, PhotonNetwork.sendRateOnSerialize);
        s.net.isDad = s.net.devCommands = true;
        foreach (var k in new[] { "1", "3", key }) Host.SetKey(k, true);
        s.net.ChangeLobby("StandardMatchmaking");
        Assert.Equal("StandardMatchmaking", PhotonNetwork.lobby.Name);
        // As the dad, changing to StandardMatchmaking puts the client straight into a room capped
        // at two players.
        Assert.Equal(2, PhotonNetwork.room.maxPlayers);
        // By 1.1 seconds the held keys have spawned the player, and player1Input drives that same
        // object.
        Host.Run(1.1f);
        Assert.StartsWith(player, s.net.playerObj.name);
        Assert.Same(s.net.playerObj, s.net.player1Input.myPlayer.gameObject);
        s.net.DisconnectFromPhoton();
        Assert.False(PhotonNetwork.connected);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BabyKeepsTryingRandomRooms()
    {
        Connect();
        s.net.ChangeLobby("StandardMatchmaking");
        // With no room in the lobby, the random join fails and is logged, and the client stays out
        // of a room.
        Host.Run(0.3f);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Contains("failed to join game", Host.Log);
        // A two-place room holding one player is added, and the client's next tries find it within
        // 0.2 seconds.
        Host.AddRoom("Dad", 2, 1, "StandardMatchmaking");
        Host.Run(0.2f);
        Assert.Equal("Dad", PhotonNetwork.room.name);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Each create call names its room with a prefix, eight digits and, for private rooms, twelve
    /// uppercase hex characters; a private Hungry Games room from Den reads THG_Den, then 8 digits,
    /// then 12 hex characters.
    /// </summary>
    [Theory]
    [InlineData("CreateFamilyGatheringGame", "FG_Den", "", 6)]
    [InlineData("CreateTheHungryGame", "THG_Den", "", 6)]
    [InlineData("CreateTheGreatDadlympics", "TGD_Den", "", 6)]
    [InlineData("CreatePrivateFamilyGatheringGame", "FG_Den", "[0-9A-F]{12}", 6)]
    [InlineData("CreatePrivateHungryGame", "THG_Den", "[0-9A-F]{12}", 6)]
    [InlineData("CreatePrivateGreatDadlympics", "TGD_Den", "[0-9A-F]{12}", 6)]
    [InlineData("CreatePrivateGame", "Den", "[0-9A-F]{12}", 2)]
    public void RoomsAreNamedNumberedAndSized(string create, string head, string tail, int size)
    {
        Connect();
        s.net.ChangeName("Den");
        s.net.SetPass("abc");
        // Two increments take the cap to the 6 that the mode rooms use; CreatePrivateGame ignores
        // it and makes a room of 2.
        s.net.IncreasePlayerCount();
        s.net.IncreasePlayerCount();
        s.net.SendMessage(create);
        // The password abc set above never shows in the name, as the tail allows only hex
        // characters.
        Assert.Matches("^" + head + @"\d{8}" + tail + "$", PhotonNetwork.room.name);
        Assert.Equal(size, PhotonNetwork.room.maxPlayers);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RoomListShowsRoomsWithPlacesAndJoinsOne()
    {
        Connect();
        s.net.ChangeLobby("Public");
        Host.AddRoom("Full", 2, 2, "Public");
        Host.AddRoom("A", 4, 1, "Public");
        Host.AddRoom("B", 4, 3, "Public");
        // Full has no place left and is dropped, so the count reads 00002, padded to five digits,
        // and A and B sit 75 units apart from y 0.
        Host.Step();
        var entries = s.net.listObj.transform.Cast<Transform>().ToArray();
        Assert.Equal("00002", s.net.activeGamesText.text);
        Assert.Equal(new[] { 0f, -75f }, entries.Select(e => e.localPosition.y));
        // The second entry is B, so entries keep the order in which the rooms were added.
        entries[1].GetComponent<GameJoiner>().Join();
        Assert.Equal("B", PhotonNetwork.room.name);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("FG_DEN", "abc", true)]
    [InlineData("fg_den", "ab", false)]
    public void PrivateListFiltersBySearchAndJoinsByPassword(string search, string pass, bool joined)
    {
        Connect();
        s.net.ChangeLobby("Private");
        // Both rooms are listed under names built by PrivateRoomName, yet each entry shows only
        // the readable part.
        Host.AddRoom(s.net.PrivateRoomName("FG_Den12345678", "abcXXXXXXXXX"), 4, 1, "Private");
        Host.AddRoom(s.net.PrivateRoomName("THG_Den12345678", "abcXXXXXXXXX"), 4, 1, "Private");
        // The search ignores case, so FG_DEN and fg_den each keep only the Family Gathering room.
        s.net.ChangeSearch(search);
        Host.Step();
        var entry = s.net.listObj.transform.GetChild(0).GetComponent<GameJoiner>();
        Assert.Equal("00001", s.net.activeGamesText.text);
        Assert.Equal("FG_Den12345678", entry.nameText.text);
        // Choosing an entry shows the join button and, after a step, colours the rebuilt entry's
        // name with chosenColor.
        entry.Join();
        Host.Step();
        Assert.True(s.net.joinGameButton.activeSelf);
        Assert.Equal(entry.chosenColor, s.net.listObj.transform.GetChild(0).GetComponent<GameJoiner>().nameText.color);
        // Password abc enters the room; ab is refused and JoinError reads Wrong password!
        s.net.SetJoinPass(pass);
        s.net.JoinPrivateServer();
        Assert.Equal(joined, PhotonNetwork.inRoom);
        Assert.Equal(joined ? "" : "Wrong password!", T("JoinError").text);
        Assert.Empty(Host.Errors);
    }

    // The room's name, which every lobby client sees, holds no password, long or short.
    [Theory, InlineData("abc"), InlineData("abcdefghijklmnop")]
    public void PrivateRoomHidesItsPasswordAndLetsItsHolderIn(string pass)
    {
        s.net.curGameMode = 1;
        Connect();
        s.net.SetPass(pass);
        s.net.CreatePrivateFamilyGatheringGame();
        var name = PhotonNetwork.room.name;
        Assert.DoesNotContain(pass, name);
        // A remote player stays in the room after the host leaves, so the room can still be joined
        // by name and password.
        Host.RemoteJoin();
        PhotonNetwork.LeaveRoom();
        s.net.ChangeJoinGameName(name);
        s.net.SetJoinPass(pass);
        s.net.JoinPrivateServer();
        Assert.True(PhotonNetwork.inRoom);
    }

    [Theory]
    [InlineData(1, "CreateFamilyGatheringGame", "PlayerJoinedFamilyGathering", 15)]
    [InlineData(2, "CreateTheHungryGame", "PlayerJoinedHungryGames", 17)]
    [InlineData(3, "CreateTheGreatDadlympics", "PlayerJoinedDadlympics", 18)]
    public void LobbyListsTheHostAndTheNewcomer(int mode, string create, string told, int menu)
    {
        // Modes 1 to 3 map to lobbyList, lobbyList2 and lobbyList3, and to menus 15, 17 and 18.
        var list = new[] { s.net.lobbyList, s.net.lobbyList2, s.net.lobbyList3 }[mode - 1].GetComponent<Text>();
        s.net.curGameMode = mode;
        Connect();
        s.net.SendMessage(create);
        var p = Host.RemoteJoin();
        // The host sends the mode's join rpc to the newcomer only.
        Assert.Contains(Host.SentRpcs, r => r.method == told && r.player == p);
        s.net.SpawnPlayerInLobby("Bob", p);
        // The list holds the host's own name, then each joined name, one per line with a trailing
        // newline.
        Assert.Equal(s.net.lobbyName + "\nBob\n", list.text);
        // The newcomer's side: told by the host, it opens its lobby and answers the master.
        s.net.DisconnectGame();
        Host.AddRoom("R", 4);
        s.net.JoinServer("R");
        // Receiving the host's rpc sets the mode, opens that mode's lobby menu and sends the
        // answer below to the master client only.
        s.net.SendMessage(told);
        Assert.Equal(mode, s.net.curGameMode);
        Assert.True(s.menu.menus[menu].activeSelf);
        Assert.Contains(Host.SentRpcs, r => r.method == "SpawnPlayerInLobby" && r.targets == PhotonTargets.MasterClient);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NewcomerStartsTheMatchWhenEveryoneIsReady()
    {
        Online(0);
        s.net.isDad = true;
        Host.RemoteJoin();
        // In mode 0 a second player closes and hides the room and brings up menu 16.
        Assert.False(PhotonNetwork.room.open || PhotonNetwork.room.visible);
        Assert.True(s.menu.menus[16].activeSelf);
        // RematchReady alone spawns nothing, even after five seconds; RematchAdd shows menu 3 and
        // the dad appears about three seconds later.
        s.net.SendMessage("RematchReady");
        Host.Run(5);
        Assert.Null(s.net.playerObj);
        s.net.SendMessage("RematchAdd");
        Assert.True(s.menu.menus[3].activeSelf);
        Host.Run(3.1f);
        Assert.StartsWith("Dad", s.net.playerObj.name);
        // PlayerSpawnBaby is buffered for the other clients, so clients that join later also
        // receive it.
        Assert.Contains(Host.SentRpcs, r => r.method == "PlayerSpawnBaby" && r.targets == PhotonTargets.OthersBuffered);
        // A second rematch in the same room starts as the first did.
        s.net.Rematch();
        s.net.SendMessage("RematchReady");
        Host.Run(1.1f);
        s.net.SendMessage("RematchAdd");
        Assert.True(s.menu.menus[3].activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0, false, "Bab", "PlayerSpawnDad")]
    [InlineData(1, true, "Dad", "RespawnLotsOfPlayers")]
    [InlineData(1, false, "Bab", "RespawnLotsOfPlayers")]
    [InlineData(2, true, "Bab", "RespawnHungryPlayers")]
    [InlineData(3, false, "Dad", "RespawnDadlympians")]
    public void RespawnIsChosenByMode(int mode, bool dad, string player, string rpc)
    {
        Online(mode);
        // SetIsDad with the opposite value, then ToggleDaddy, leaves isDad equal to the case's dad
        // flag.
        s.net.SetIsDad(!dad);
        s.net.SendMessage("ToggleDaddy");
        // StartMatch_FG closes the room whatever the mode; the rpc that follows depends on the
        // mode, and in modes 2 and 3 so does the role: mode 2 spawns a baby even for a dad, mode 3
        // a dad even for a baby.
        s.net.StartMatch_FG();
        Assert.False(PhotonNetwork.room.open);
        s.net.SendMessage("RematchReady");
        Host.Run(4.1f);
        Assert.StartsWith(player, s.net.playerObj.name);
        Assert.Contains(Host.SentRpcs, r => r.method == rpc);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DadlympianSpawnsNamedOnTheScoreBoard()
    {
        Online(3);
        s.net.lobbyName = "Bob";
        s.net.PlayerSpawnDadlympian();
        var dad = s.net.playerObj;
        Host.Step();
        // After a step the dad stands on one of the Dadlympics spawn points, and player1Input
        // targets its DadItemTargeting.
        Assert.Contains(s.net.DadlympicsSpawnPoints, p => p.position == dad.transform.position);
        Assert.Same(dad.GetComponent<DadItemTargeting>(), s.net.player1Input.dadItem);
        Assert.True(dad.transform.GetChild(0).GetComponent<AudioListener>().enabled);
        Assert.Equal(0.5f, s.gsc.radio.volume);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name.StartsWith("Key"));
        Assert.True(s.net.fader.GetComponent<ImgFade>().fadingOut);
        // The score board lists the lobby name with a score of 0.
        Assert.Equal("Bob: 0\n", T("AllScores").text);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(0, "HGSpawn1")]
    [InlineData(1, "HGSpawn2")]
    [InlineData(2, "HGSpawn1")]
    public void HungryBabySpawnsAtItsPlayersPoint(int others, string spot)
    {
        Connect();
        Host.AddRoom("R", 4, others);
        s.net.JoinServer("R");
        s.net.SendMessage("PlayerSpawnHungryBaby");
        // With 0 or 2 other players the baby starts at HGSpawn1; with 1 it starts at HGSpawn2.
        Assert.Equal(GameObject.Find(spot).transform.position, s.net.playerObj.transform.position);
        Assert.True(s.net.player1Input.myPlayer.allowTurning);
        // The countdown label starts at 3.
        Assert.Equal("3", T("HGCountdown").text);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("CreateOfflineGame", 1, "Dad", "Player2Fader")]
    [InlineData("CreateOfflineGame2", 0, "Bab", "Player1Fader")]
    public void SplitScreenSpawnsAndWiresBothPlayers(string create, int keyboard, string p1, string fader)
    {
        // With P1UseKeyboard 1, player 1 is the dad on the keyboard only and player 2 uses
        // joystick 1; with 0, player 1 is the baby and player 2 uses joystick 2.
        PlayerPrefs.SetInt("P1UseKeyboard", keyboard);
        s.net.PhotonOfflineMode();
        s.net.SendMessage(create);
        Host.Step();
        var (a, b) = (s.net.player1Input.myPlayer.transform, s.net.player2Input.myPlayer.transform);
        Assert.StartsWith(p1, a.name);
        Assert.StartsWith("Dad", s.net.playerObj.name);
        Assert.Equal(keyboard == 1, s.net.player1Input.useKeyboardOnly);
        Assert.Equal(keyboard == 1 ? "1" : "2", s.net.player2Input.joystickNum);
        // Player 1's viewport starts at y 0.5, the top half of the screen; player 2's starts at 0,
        // the bottom half.
        Assert.Equal(0.5f, a.GetChild(0).GetComponent<Camera>().rect.y);
        Assert.Equal(0f, b.GetChild(0).GetComponent<Camera>().rect.y);
        Assert.Same(b.GetChild(0).GetComponent<Camera>(), s.net.player2UI.GetComponent<Canvas>().worldCamera);
        Assert.False(T("PowerUpText").enabled);
        Assert.Equal(0.5f, s.gsc.radio.volume);
        // The case's fader is still fading out at 4.9 seconds and is done and transparent by 6.
        var fade = GameObject.Find(fader).GetComponent<ImgFade>();
        Host.Run(4.9f);
        Assert.True(fade.fadingOut);
        Host.Run(1.1f);
        Assert.False(fade.fadingOut);
        Assert.Equal(0, fade.GetComponent<Image>().color.a, 1);
        Assert.Equal(0, s.net.fader.GetComponent<Image>().color.a);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OfflineRematchShowsTheMenuAndRestartSpawnsAgain()
    {
        var (dad, _) = Offline();
        s.net.OfflineRematch();
        Assert.True(s.menu.menus[16].activeSelf);
        s.net.DisconnectGame();
        s.net.RestartForOffline();
        // Restarting after a disconnect spawns a new player 1 object.
        Assert.NotSame(dad, s.net.player1Input.myPlayer.gameObject);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(true, true, 4)]
    [InlineData(true, false, 3)]
    [InlineData(false, true, 4)]
    public void LeavingModeZeroEndsTheGameForTheOneLeft(bool camera, bool dad, int menu)
    {
        Online(0);
        var p = Host.RemoteJoin();
        s.net.isDad = dad;
        // If the local player has spawned, the other player's leaving shows the menu at once;
        // otherwise it shows after a spawn and three seconds, menu 4 for the dad and 3 for the
        // baby.
        if (camera) Spawn(dad);
        Host.RemoteLeave(p);
        Assert.Equal(camera, s.inGameMenu.menus[menu].activeSelf);
        if (!camera) Spawn(dad);
        Host.Run(3.1f);
        Assert.True(s.inGameMenu.menus[menu].activeSelf);
        // The player's third child ends active.
        Assert.True(s.net.playerObj.transform.GetChild(2).gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }
    /// <summary>
    /// Spawns the local dad or baby by message and steps once, so the player exists before the next
    /// check.
    /// </summary>
    void Spawn(bool dad) { s.net.SendMessage(dad ? "PlayerSpawnDad" : "PlayerSpawnBaby"); Host.Step(); }

    [Fact]
    public void ChatTellsOfPlayersQuittingInOtherModes()
    {
        Online(1);
        var a = Host.RemoteJoin();
        var b = Host.RemoteJoin();
        Host.RemoteLeave(a);
        Host.RemoteLeave(b);
        // Each leave adds a server line; once nobody else is left, the all-quit line follows.
        Assert.Equal("Server: A player has quit the game\nServer: All players have quit the game\n", T("ChatBox").text);
        s.net.LeaveFamilyGathering();
        // Leaving the Family Gathering clears the chat box, and DisconnectGame then leaves the
        // room.
        Assert.Equal("", T("ChatBox").text);
        s.net.DisconnectGame();
        Assert.False(PhotonNetwork.inRoom);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CountdownSpawnsTheHungryGamesItems()
    {
        Online(2);
        s.net.SendMessage("PlayerSpawnHungryBaby");
        Host.Run(3.1f);
        // Collects root-level objects with a PhotonView that sit exactly on the named spot.
        GameObject[] At(string spot) => GameObject.FindGameObjectsWithTag("Untagged").Where(g => !g.transform.parent
            && g.GetComponent<PhotonView>() && g.transform.position == GameObject.Find(spot).transform.position).ToArray();
        foreach (var spot in new[] { "W1", "W2", "TurretSpot", "T1", "T2", "P1", "P2" }) Assert.Single(At(spot));
        Assert.StartsWith("Turret", At("TurretSpot")[0].name);
        Assert.Equal(7, At("BeginSpot").Length);
        // Seven items start at BeginSpot; past the first four come a Bottle, a Pacifier and a
        // Floaty, with the last five characters of each name cut off.
        Assert.Equal(new[] { "Bottle", "Pacifier", "Floaty" }, At("BeginSpot").Skip(4).Select(g => g.name.Substring(0, g.name.Length - 5)));
        Assert.Empty(Host.Errors);
    }
}
