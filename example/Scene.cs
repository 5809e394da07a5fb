/*
 * Builds in code every scene object and prefab that the game scripts expect, and sets their fields
 * before any script runs. Build resets the host and makes the shared prefabs first. It then makes
 * the UI labels, the menus, the round's controller and clocks, the house, the network manager, the
 * spawners and the two players, and at the end hands every prefab to the host. Small helpers make
 * the named objects, labels, box colliders, menus, faders, doors, cabinets, items, weapons and
 * traps. Prefabs sit in a static dictionary keyed by name between Prefab and P, so each P lookup
 * must come after the Prefab call that made that name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using StandIns;

// The engine's part: builds in code the scene objects and prefabs that the scripts look up, by the
// names they use. Art and sound are blank placeholders.
public class Scene
{
    /// <summary>
    /// The handles returned to the caller; everything else is reached through the fields set below
    /// or by name.
    /// </summary>
    public PhotonNetworkManager net;
    public GameStateController gsc;
    public MenuController menu, inGameMenu;

    public static Scene Build()
    {
        Host.Reset();
        Host.NameLayer(27, "TriggerOnly");
        var s = new Scene();
        // The shared prefabs come first: Sound goes into the cabinets and the steak, and the later
        // lookups P("Sound"), P("Smoke") and P("Rematcher") would throw KeyNotFoundException if
        // these lines moved below them.
        var sound = Prefab("Sound");
        sound.AddComponent<DestroyTimer>().timeToDestroy = 1;
        Prefab("Smoke").AddComponent<DestroyTimer>().timeToDestroy = 2;
        Prefab("Rematcher");

        Go("AchievementManager").AddComponent<AchievementManager>();
        // JoinError is made here with the other ActionText labels so that the network manager's
        // joinErrorObj can later be found by name.
        foreach (var n in new[] { "CenterBig", "CenterSmall", "CenterSmaller", "ActionText", "JoinError" }) Label(n).gameObject.AddComponent<ActionText>();
        GameObject.Find("CenterBig").AddComponent<AudioSource>();
        // Only CenterBig gets an AudioSource and a clip, so ActionText.PlaySound has a source and
        // a clip only here, and 0 is its one valid index.
        GameObject.Find("CenterBig").GetComponent<ActionText>().sounds = new[] { new AudioClip { name = "Ding" } };
        // The three health images start disabled; HealthObj and PowerUpText are looked up again by
        // name further down for inGameObjsToHide.
        foreach (var n in new[] { "HealthObj", "HealthObj1", "HealthObj2" }) Go(n).AddComponent<Image>().enabled = false;
        foreach (var n in new[] { "PowerUpText", "PowerUpText1", "PowerUpText2" }) Label(n);
        Label("AllScores").gameObject.AddComponent<DadlympicsScoreTracker>();
        Go("DOFHelper").AddComponent<DOFHelper>();
        Go("Sun").AddComponent<DayToNight>();

        // Menus: the main menu with its numbered screens, and the in-game menu.
        s.menu = Menus("Menu", 20, 16);
        // Menus makes count inactive children named with their index: InGameMenu0 to InGameMenu4
        // with rematchMenu 0 here, and Menu0 to Menu19 with rematchMenu 16 for the main menu
        // above.
        s.inGameMenu = Menus("InGameMenu", 5, 0);
        var inGameUI = Go("InGameUI");
        // ChatBox and HGCountdown are Text objects with their scripts; the network manager
        // receives both as chatBox and hgCountdown.
        var chat = Label("ChatBox").gameObject;
        chat.AddComponent<ChatBox>();
        chat.AddComponent<PhotonView>();
        var countdown = Label("HGCountdown").gameObject;
        countdown.AddComponent<HGCountdown>();

        // The round: clocks, chores and the state controller.
        var gscObj = Go("GameStateController");
        gscObj.AddComponent<PhotonView>();
        var gsc = s.gsc = gscObj.AddComponent<GameStateController>();
        // The digital clock is given the object that holds the GameStateController, not the
        // component itself.
        var clock = Label("DigitalClock").gameObject.AddComponent<DigitalClock>();
        clock.gameStateController = gscObj;
        var wall = Go("WallClock").AddComponent<ClockVisual>();
        // The three hands are children of the wall clock at its origin, handed to ClockVisual by
        // field.
        wall.sHand = Go("SecondHand", wall.transform).transform;
        wall.mHand = Go("MinuteHand", wall.transform).transform;
        wall.hHand = Go("HourHand", wall.transform).transform;
        gsc.clocks = new[] { clock.gameObject, wall.gameObject };
        gsc.radio = Go("Radio").AddComponent<AudioSource>();
        gsc.inGameMenu = s.inGameMenu.gameObject;
        gsc.inGameUI = inGameUI;
        // Three chores to do, matching the three chore labels and three strike-through labels
        // below.
        gsc.choresToDo = 3;
        gsc.textObj = new[] { Label("Chore0"), Label("Chore1"), Label("Chore2") };
        gsc.strikeThrough = new[] { Label("Strike0"), Label("Strike1"), Label("Strike2") };
        // House fills the controller's chore lists, so it runs after gsc exists; it also receives
        // the Sound prefab for the cabinets and the steak.
        House(s, gsc, sound);

        // The network manager with the menu's fields.
        var netObj = Go("NetworkManager");
        netObj.AddComponent<PhotonView>();
        netObj.AddComponent<AudioSource>();
        var net = s.net = netObj.AddComponent<PhotonNetworkManager>();
        net.aud = netObj.GetComponent<AudioSource>();
        net.version = "1.0";
        net.dadNames = new[] { "Dad Bod", "Big Papa", "Pops" };
        // Modes 0-3 as the scripts number them: dad against baby, Family Gathering, Hungry Games, Dadlympics.
        net.gameModes = new[] { Go("Dad vs Baby"), Go("Family Gathering"), Go("The Hungry Games"), Go("The Great Dadlympics") };
        // The private modes are listed in the same order as the public ones, one per mode index.
        net.priGameModes = new[] { Go("Private Dad vs Baby"), Go("Private Family Gathering"), Go("Private Hungry Games"), Go("Private Dadlympics") };
        net.gameModeText = Label("GameModeText");
        net.priGameModeText = Label("PriGameModeText");
        net.maxPlayerText = Label("MaxPlayerText");
        net.maxPlayerText2 = Label("MaxPlayerText2");
        net.lobbyInputField = Go("LobbyInput").AddComponent<InputField>();
        net.menuObj = s.menu.gameObject;
        net.inGameMenu = s.inGameMenu.gameObject;
        net.gameStateController = gscObj;
        net.chatBox = chat;
        net.hgCountdown = countdown;
        // Rematcher was made as a prefab at the top of Build; P only looks it up.
        net.rematcher = P("Rematcher");
        net.fader = Fader("Fader", true);
        net.player1fader = Fader("Player1Fader", false);
        net.player2fader = Fader("Player2Fader", false);
        // Found by name, not built here: it is the JoinError label from the ActionText loop above.
        net.joinErrorObj = GameObject.Find("JoinError");
        net.joinGameButton = Go("JoinGameButton", null, 0, 0, 0, false);
        net.listObj = Go("RoomList");
        net.scrollSize = net.listObj.AddComponent<RectTransform>();
        net.activeGamesText = Label("ActiveGames");
        // GameJoiner is a prefab whose own Text is made on the same object and handed to its
        // nameText.
        var joiner = Prefab("GameJoiner");
        joiner.AddComponent<GameJoiner>().nameText = joiner.AddComponent<Text>();
        net.gameJoiner = joiner;
        net.lobbyList = Label("LobbyList").gameObject.AddComponent<PlayerNames>();
        net.lobbyList2 = Label("LobbyList2").gameObject.AddComponent<PlayerNames>();
        net.lobbyList3 = Label("LobbyList3").gameObject.AddComponent<PlayerNames>();
        net.player1Input = Go("Player1Input").AddComponent<ActionInput>();
        net.player2Input = Go("Player2Input").AddComponent<ActionInput>();
        net.player1UI = UI("Player1UI");
        net.player2UI = UI("Player2UI");
        net.inGameObjsToHide = new[] { GameObject.Find("HealthObj"), GameObject.Find("PowerUpText") };
        net.splitMenu = Go("SplitMenu").AddComponent<SplitOptionsController>();
        net.splitMenu2 = Go("SplitMenu2").AddComponent<SplitOptionsController>();
        // The dad's spawn height 1.4 is half his 2.8 controller height, and the baby's 0.5 is half
        // its height of 1.
        net.dadSpawnPos = Go("DadSpawn", null, 0, 1.4f, 0).transform;
        net.babySpawnPos = Go("BabySpawn", null, 0, 0.5f, 6).transform;
        net.hungryGamesSpawnPos = new[] { Go("HGSpawn1", null, -8, 0.5f, 0).transform, Go("HGSpawn2", null, 8, 0.5f, 0).transform };
        net.DadlympicsSpawnPoints = new[] { Go("DLSpawn1", null, -3, 1.4f, 0).transform, Go("DLSpawn2", null, 3, 1.4f, 0).transform };
        net.hungryGamesObj = Go("HungryGamesArena", null, 0, 0, 0, false);
        // Spawners runs after the manager exists because it writes the spawner objects into the
        // manager's fields.
        Spawners(net);
        Players();
        // Every prefab made during Build, including those made inside Weapon and Trap, is handed
        // to the host here; clearing the static dictionary means a later Build can't find these
        // objects with P.
        foreach (var p in prefabs.Values) Host.AddPrefab(p);
        prefabs.Clear();
        return s;
    }

    static void House(Scene s, GameStateController gsc, GameObject sound)
    {
        // Doors: a two-way door and a one-way back door, each with its lock knob.
        var door = Door("Door", 0, 2.5f, 3, false);
        // The knob sits under a handle at local (0.4, 0, -0.55) from the door; only the knob has a
        // collider, a solid 0.1 box, and it carries the lock script.
        var knob = Go("DoorKnob", Go("DoorHandle", door.transform, 0.4f, 0, -0.55f).transform);
        Box(knob, 0.1f, false).gameObject.AddComponent<TurnLockDoor>();
        // The back door is the one-way door, and its knob uses TurnLockDoor1 rather than
        // TurnLockDoor.
        var backDoor = Door("Back Door", 10, 1, 3, true);
        var backKnob = Go("BackDoorKnob", Go("BackDoorHandle", backDoor.transform, 0.4f, 0, -0.55f).transform);
        Box(backKnob, 0.1f, false).gameObject.AddComponent<TurnLockDoor1>();

        // The ceiling: a crouching or prone dad stands up only with room below what is above him.
        Box(Go("Ceiling", null, 0, 3.7f, 4), 1, false).size = new Vector3(30, 0.2f, 28);

        // Cabinets: two that depend on each other, and one beside the oven.
        var cab1 = Cabinet("Cabinet", -3, 1, 5, sound);
        var cab2 = Cabinet("Cabinet2", -4, 1, 5, sound);
        // Each of the two cabinets names the other as dependentC, so the link runs both ways.
        cab1.dependentC = cab2;
        cab2.dependentC = cab1;
        // The oven cabinet sits at (3, 0.5, 8), under the oven and grill at (3, 1, 8).
        var ovenCab = Cabinet("Oven Cabinet", 3, 0.5f, 8, sound);

        // The kitchen: the cooking chore on "Oven", a grill with its knob, a trigger cabinet.
        var oven = Go("Oven", null, 3, 1, 8).AddComponent<CookingChore>();
        // The grill shares the oven's position and holds the trigger; the CookingChore object has
        // no collider and is reached through cookChore.
        var grill = Box(Go("Grill", null, 3, 1, 8), 1, true).gameObject.AddComponent<CookingArea>();
        grill.isGrill = true;
        grill.cookChore = oven.gameObject;
        // The knob's Oven script gets the grill as its burner.
        var ovenKnob = Box(Go("OvenKnob", null, 3.6f, 1, 7.5f), 0.2f, false).gameObject.AddComponent<Oven>();
        ovenKnob.burner = grill.gameObject;
        // A small trigger at z 8.8, in front of the oven cabinet, linked to both that cabinet and
        // the knob.
        var trigger = Box(Go("CabinetTrigger", null, 3, 0.5f, 8.8f), 0.3f, true).gameObject.AddComponent<TriggerCabinet>();
        trigger.cabinetToTrigger = ovenCab;
        trigger.knobToTrigger = ovenKnob;
        var meat = Go("Raw Steak00401", null, 2, 1, 7);
        Box(meat, 0.2f, false);
        meat.AddComponent<Rigidbody>().isKinematic = true;
        meat.AddComponent<PhotonView>();
        meat.AddComponent<MeshRenderer>();
        meat.AddComponent<iHoldables>();
        meat.AddComponent<MakeSick>();
        meat.AddComponent<Fork>().enabled = false;
        meat.tag = "Eat";
        var cookable = meat.AddComponent<Cookable>();
        // The sizzle sound is the same Sound prefab the cabinets use; the cook color is a dark
        // brown, (0.4, 0.2, 0.1).
        cookable.sizzleSound = sound;
        cookable.cookColor = new Color(0.4f, 0.2f, 0.1f);

        // The dish rack and the pool with its skimmer; both are chores.
        var rack = Box(Go("Dish Rack", null, -6, 1, 8), 1, true).gameObject;
        var dishes = rack.AddComponent<DishwareCount>();
        // totalDishes 2 matches the two plates made below.
        dishes.totalDishes = 2;
        var dishTrigger = rack.AddComponent<DishTrigger>();
        dishTrigger.triggerHolder = rack;
        // Layer 19 is the one the second plate gets (18 + 1); the first plate is on 18.
        dishTrigger.layerNum2 = 19;
        for (int i = 0; i < 2; i++)
        {
            // The plates sit at x -6 and -7, z 6, two units in front of the rack.
            var plate = Box(Go("Plate" + i, null, -6 - i, 1, 6), 0.2f, false).gameObject;
            plate.layer = 18 + i;
            plate.AddComponent<Rigidbody>().isKinematic = true;
            plate.AddComponent<PhotonView>();
            plate.AddComponent<iHoldables>();
        }
        // The pool's trigger is a 4-unit box centred on (0, -1, 20), reaching from x -2 to 2, so
        // both leaves, at x 0 and 1, start inside it.
        var pool = Box(Go("Pool", null, 0, -1, 20), 4, true).gameObject;
        pool.AddComponent<PoolChore>();
        var poolTrigger = pool.AddComponent<PoolTrigger>();
        poolTrigger.triggerHolder = pool;
        // The leaves count themselves in when the pool's trigger first sees them.
        for (int i = 0; i < 2; i++)
        {
            var leaf = Box(Go("Leaf" + i, null, i, -1, 20), 0.2f, false).gameObject;
            leaf.AddComponent<Rigidbody>().isKinematic = true;
            leaf.AddComponent<PhotonView>();
            leaf.AddComponent<iHoldables>();
            // Each leaf is also added by hand to poolObjs.
            poolTrigger.poolObjs.Add(leaf);
        }
        // The skimmer is a scene item, so changeName is false; it is both a skimmer and aimable,
        // and its PhotonView gets the fixed viewID 365.
        var skimmer = Item(Go("Pool Skimmer", null, 3, 1, 18), false);
        skimmer.isSkimmer = skimmer.aimable = true;
        skimmer.GetComponent<PhotonView>().viewID = 365;
        // The chore entries line up by index: the rack with the dishes text, the pool with the
        // skimming text, the oven's object with the steak text; lines holds one number per chore.
        gsc.possibleChores = new[] { rack, pool, oven.gameObject };
        gsc.choreTexts = new[] { "Put all the dishes away", "Skim the leaves out of the pool", "Cook a steak for the baby" };
        gsc.lines = new[] { 1, 2, 1 };

        // Props: the TV, a toilet lid turned through a message, the microwave, the toaster.
        var tv = Box(Go("TV", null, -8, 1, 0), 1, false).gameObject;
        tv.AddComponent<PhotonView>();
        tv.AddComponent<MeshRenderer>();
        var tvs = tv.AddComponent<TV>();
        // The TV has one camera material, and its baby camera object starts inactive at (0, 2, 6).
        tvs.camMats = new[] { new Material { name = "BabyCamFeed" } };
        tvs.babyCam = Go("TVCamera", null, 0, 2, 6, false);
        var lid = Go("Toilet Lid", null, 8, 0.5f, 8);
        // The lid has no collider; InteractRot turns it by -90 on x and changes its tag.
        var rot = lid.AddComponent<InteractRot>();
        rot.rotDir = new Vector3(-90, 0, 0);
        rot.changeTag = true;
        var toilet = Box(Go("Toilet", null, 8, 0.5f, 8), 0.5f, false).gameObject;
        toilet.AddComponent<PhotonView>();
        // The toilet's collider takes the interaction and passes it on to the lid as the message
        // Repeat.
        var relay = toilet.AddComponent<InteractSendMessage>();
        relay.obj = lid;
        relay.msg = "Repeat";
        // The microwave is a 0.6-unit trigger that holds InsideMicrowave.
        var microwave = Box(Go("Microwave", null, 5, 1, 8), 0.6f, true).gameObject;
        microwave.AddComponent<InsideMicrowave>();
        for (int i = 0; i < 2; i++)
        {
            // Two microwavable items: index 0 is the Pill Bottle at x 4.5, tagged Eat, and index 1
            // is the Popcorn at x 5.5.
            var food = Box(Go(i == 0 ? "Pill Bottle" : "Popcorn", null, 4.5f + i, 1, 6.5f), 0.1f, false).gameObject;
            food.AddComponent<Rigidbody>().isKinematic = true;
            food.AddComponent<PhotonView>();
            food.AddComponent<iHoldables>();
            food.AddComponent<Microwavable>();
            if (i == 0) food.tag = "Eat";
        }
        var button = Box(Go("Microwave Button", null, 5.5f, 1, 7.6f), 0.1f, false).gameObject;
        button.AddComponent<PhotonView>();
        button.AddComponent<AudioSource>();
        button.AddComponent<MicrowaveButton>();
        // The toaster is only a transform, with no collider or script.
        var toaster = Go("Toaster", null, 6, 1, 8).transform;
        var plug = Box(Go("Toaster Plug", null, 6, 1, 9), 0.1f, false).gameObject;
        plug.AddComponent<PhotonView>();
        plug.AddComponent<Rigidbody>().isKinematic = true;
        var plugScript = plug.AddComponent<ToasterPlug>();
        plugScript.toaster = toaster;
        var cord = Go("Cord", null, 6, 1, 8.5f);
        plugScript.prevBone = cord.AddComponent<Rigidbody>();
        // PlugIn runs at build time, after toaster and prevBone are set, with a Socket built on
        // the spot at (6, 0.3, 10).
        plugScript.PlugIn(Go("Socket", null, 6, 0.3f, 10).transform);
        // The cord's next segment springs after the first and never sleeps.
        var segment = Go("Cord Segment", cord.transform, 0, 0, -0.25f);
        segment.AddComponent<Rigidbody>();
        segment.AddComponent<NeverSleep>();
        segment.AddComponent<RbPusher>();

        // A sliding panel held at its depth in its frame; markers that only the editor shows.
        var panel = Go("Sliding Panel", Go("Panel Frame", null, -10, 1, 3).transform);
        panel.AddComponent<Rigidbody>().isKinematic = true;
        panel.AddComponent<LocalConstraints>();
        // HideObjects gets the Editor Markers object as its one entry.
        Go("HideObjects").AddComponent<HideObjects>().objsToHide = new[] { Go("Editor Markers") };

        // A fireplace's flames: they set a gasoline-soaked baby on fire.
        Box(Go("FireSource", null, -8, 0.5f, -6), 1, true);
    }

    /// <summary>
    /// Builds the house, sponge and Hungry Games spawners and stores each spawner object on the
    /// network manager, making the item, weapon and trap prefabs they name along the way.
    /// </summary>
    static void Spawners(PhotonNetworkManager net)
    {
        // The house's items: low tier on every spot, mid tier by chance, a key, special items.
        var spawner = Go("ItemSpawner").AddComponent<ItemSpawner>();
        // These by-name items are prefabs; Bottle, Pacifier and Floaty are found again with P for
        // the Hungry Games pickups, so they must be built before that point.
        spawner.lowTierObj = new[] { Item("Bottle"), Item("Pacifier") };
        spawner.lowTierPos = new[] { Go("Low1", null, -2, 1, 2), Go("Low2", null, 2, 1, 2), Go("Low3", null, 4, 1, 2) };
        spawner.midTierObj = new[] { Weapon("Knife"), Weapon("hammer"), Weapon("Water Gun"), Weapon("Sponge") };
        // Four chances for four mid-tier objects, in the same order; the fourth, 0, stands
        // opposite the Sponge.
        spawner.chanceOfSpawnMid = new[] { 50, 50, 50, 0 };
        // Two mid-tier spots for four mid-tier objects, and three low-tier spots above for two
        // low-tier objects.
        spawner.midTierPos = new[] { Go("Mid1", null, -4, 1, -2), Go("Mid2", null, 4, 1, -2) };
        spawner.key = Item("Key");
        spawner.keySpawns = new[] { Go("KeySpot1", null, -9, 1, 9).transform, Go("KeySpot2", null, 9, 1, 9).transform };
        spawner.specialObj = new[] { Weapon("Claw") };
        // One chance, 25, for the one special object, the Claw, at its one spot.
        spawner.specialSpawnChance = new[] { 25f };
        spawner.specialPos = new[] { Go("Special1", null, 0, 1, -6).transform };
        spawner.upstairsObj = new[] { Item("Floaty") };
        // The drawer sits at y 4, above the ceiling at 3.7.
        spawner.upstairsDrawers = new[] { Go("Drawer1", null, 0, 4, 0).transform };
        net.itemSpawner = spawner.gameObject;
        // A second ItemSpawner with only a key, the Sponge Key, and one key spot set; its other
        // arrays stay as the component leaves them.
        var sponges = Go("SpongeSpawner").AddComponent<ItemSpawner>();
        sponges.key = Item("Sponge Key");
        sponges.keySpawns = new[] { Go("SpongeSpot", null, 1, 1, 1).transform };
        net.spongeSpawner = sponges.gameObject;

        // The Hungry Games arena's weapons, traps and pickups.
        var hg = Go("HGItemSpawner").AddComponent<HungryGamesItemSpawner>();
        // Six weapons; each goes through Weapon, which adds the matching script by its exact,
        // case-sensitive name.
        hg.weapons = new[] { Weapon("Grenade"), Weapon("sword of light"), Weapon("Laser Light"), Weapon("Fire Extinguisher"), Weapon("Blaster"), Weapon("Taser") };
        hg.traps = new[] { Trap("LaserTrap"), Trap("StunTrap"), Trap("SlipperyFloor") };
        // Pickups are looked up, not made: they reuse the house spawner's Bottle, Pacifier and
        // Floaty prefabs.
        hg.pickups = new[] { P("Bottle"), P("Pacifier"), P("Floaty") };
        hg.weaponsPos = new[] { Go("W1", null, -10, 1, -10), Go("W2", null, 10, 1, -10) };
        hg.trapsPos = new[] { Go("T1", null, -10, 0, 10), Go("T2", null, 10, 0, 10) };
        hg.pickupsPos = new[] { Go("P1", null, -12, 1, 0), Go("P2", null, 12, 1, 0) };
        // Building the Turret also makes the Cannonball prefab it fires.
        hg.turret = Weapon("Turret");
        hg.turretSpawnSpot = new[] { Go("TurretSpot", null, 0, 1, -12) };
        hg.beginSpawnSpot = Go("BeginSpot", null, 0, 1, 12);
        net.hgItemSpawner = hg.gameObject;
    }

    // The players: the dad and the baby, each with its camera, model and death camera as children
    // 0, 1 and 2, and the hold positions that items look for.
    static void Players()
    {
        // The dad's controller is 2.8 tall, so Player puts his camera at 2.8 / 2 - 0.2 = 1.2.
        var dad = Player("dadObj", "DadCam", "LeftDadHoldPos", 2.8f);
        dad.AddComponent<DadItemTargeting>();
        dad.AddComponent<DadPowerUps>().powerUps = new[] { "Super Speed", "Iron Grip", "Eagle Eye" };
        var crouch = dad.AddComponent<Crouch>();
        // GetChild 0 and 1 are the camera and model that Player creates in that order.
        crouch.cam = dad.transform.GetChild(0);
        crouch.crouchBone = dad.transform.GetChild(1);
        crouch.crouchHeight = -0.6f;
        crouch.proneHeight = -1.2f;
        crouch.proneDis = 0.5f;
        dad.AddComponent<DadInteract>().aud = dad.GetComponent<AudioSource>();
        var skin = dad.transform.GetChild(1).gameObject.AddComponent<SkinnedMeshRenderer>();
        // The dad's skin gets three materials, and BreakingDad receives that skin.
        skin.sharedMaterials = new[] { new Material(), new Material(), new Material() };
        dad.AddComponent<BreakingDad>().dadSkin = skin;
        dad.transform.GetChild(1).gameObject.AddComponent<DadAnimator>();

        // The baby is 1 tall, so its camera sits at 1 / 2 - 0.2 = 0.3.
        var baby = Player("babyObj", "BabyCam", "LeftBabyHoldPos", 1);
        baby.AddComponent<ItemTargeting>();
        var model = baby.transform.GetChild(1).gameObject;
        model.AddComponent<BabyAnimator>();
        var tased = model.AddComponent<TasedEffect>();
        // ArmL and ArmR both hang under Spine, which hangs under the model.
        tased.startTrans = Go("Spine", model.transform).transform;
        tased.startTrans2 = Go("ArmL", tased.startTrans).transform;
        tased.startTrans3 = Go("ArmR", tased.startTrans).transform;
        var stats = baby.AddComponent<BabyStats>();
        stats.babyRend = model.AddComponent<SkinnedMeshRenderer>();
        // Bloom goes on the baby's camera, child 0; the death camera is child 2.
        stats.bloomEffect = baby.transform.GetChild(0).gameObject.AddComponent<Bloom>();
        stats.mainCam = baby.transform.GetChild(0).gameObject;
        stats.deathCam = baby.transform.GetChild(2).gameObject;
        stats.controlScript = baby.GetComponent<FirstPersonController>();
        // The model serves as both babyModel and headBone.
        stats.babyModel = stats.headBone = model;
        // Fire is built inactive under the baby after the three Player children, so indices 0 to 2
        // still hold.
        stats.fireStuff = Go("Fire", baby.transform, 0, 0, 0, false);
        // Sound and Smoke come from the prefabs made at the top of Build.
        stats.sizzleSound = P("Sound");
        stats.smokeEffect = P("Smoke");
        stats.yellSound = baby.GetComponent<AudioSource>();
        stats.sicknessFactor = 1;
        stats.healthyColor = stats.startColor = Color.white;
        stats.sickColor = Color.green;
        stats.burntColor = Color.black;
        stats.drownColor = Color.blue;
        stats.freezeColor = new Color(0, 1, 1);
        stats.gasolineColor = new Color(1, 0.9f, 0);
        stats.healthyCol = Color.green;
        stats.dyingCol = Color.red;

        // The baby's status texts, set on their own baby; lastCondition -1 so that the first band shows.
        var status = Go("BabyStatus", baby.transform).AddComponent<BabyStatusText>();
        // A local helper that makes one Text child of the status object.
        Text T(string n) => Go(n, status.transform).AddComponent<Text>();
        status.baby = baby;
        status.statusTxt = T("StatusLine");
        status.healthTxt = T("HealthLine");
        status.tempTxt = T("TemperatureLine");
        status.oxyTxt = T("OxygenLine");
        // Five condition bands, each with two texts.
        status.perfect = new[] { "Perfect", "Happy" };
        status.good = new[] { "Good", "Fine" };
        status.okay = new[] { "Okay", "Fussy" };
        status.bad = new[] { "Bad", "Crying" };
        status.horrible = new[] { "Horrible", "Wailing" };
        status.lastCondition = -1;
    }

    /// <summary>
    /// Makes a player prefab with a character controller of the given height and radius 0.3, then
    /// its camera, model and death camera as children 0, 1 and 2; the hold position hangs under the
    /// camera, not the player, so it leaves those indices unchanged.
    /// </summary>
    static GameObject Player(string name, string camName, string holdName, float height)
    {
        var p = Prefab(name);
        var cc = p.AddComponent<CharacterController>();
        cc.height = height;
        cc.radius = 0.3f;
        p.AddComponent<FirstPersonController>();
        p.AddComponent<PhotonView>();
        p.AddComponent<NetworkMovement>();
        p.AddComponent<ImpactReceiver>();
        p.AddComponent<AudioSource>();
        var cam = Go(camName, p.transform, 0, height / 2 - 0.2f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // Both players' cameras carry an AudioListener, each one disabled here.
        cam.AddComponent<AudioListener>().enabled = false;
        cam.AddComponent<PhotonView>();
        cam.AddComponent<NetworkMovement>();
        cam.AddComponent<SplitscreenHelper>();
        Go(holdName, cam.transform, 0.3f, -0.3f, 0.5f);
        // Child names come from the player name: dadObj gives dadModel and dadDeathCam, and
        // babyObj gives babyModel and babyDeathCam.
        var model = Go(name.Replace("Obj", "Model"), p.transform);
        model.AddComponent<Animator>();
        var deathCam = Go(name.Replace("Obj", "DeathCam"), p.transform, 0, 3, -3, false);
        deathCam.AddComponent<Camera>();
        deathCam.AddComponent<DeathCam>();
        // The camera's InGameMenuHelper holds the death camera, which starts inactive at (0, 3,
        // -3).
        cam.AddComponent<InGameMenuHelper>().deathCam = deathCam;
        return p;
    }

    /// <summary>
    /// Makes a named object, parents it keeping local coordinates, sets its local position (its
    /// world position when there is no parent) and sets it active or inactive; a null parent leaves
    /// it at the root.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    // Prefabs are built in the scene, then handed to the host as assets.
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Stores the new object under its name and returns it; a second Prefab call with the same name
    /// replaces the first entry in the dictionary.
    /// </summary>
    static GameObject Prefab(string name) => prefabs[name] = new GameObject(name);
    /// <summary>
    /// Throws KeyNotFoundException for a name that Prefab has not made yet.
    /// </summary>
    static GameObject P(string name) => prefabs[name];

    static Text Label(string name) => Go(name).AddComponent<Text>();

    /// <summary>
    /// Adds a cube BoxCollider whose sides all equal size; repeated calls stack several colliders
    /// on one object, as Item and the grenade do.
    /// </summary>
    static BoxCollider Box(GameObject g, float size, bool trigger)
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = Vector3.one * size;
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// Makes a MenuController with count inactive screen children named name0, name1 and so on,
    /// plus the index of its rematch screen.
    /// </summary>
    static MenuController Menus(string name, int count, int rematchMenu)
    {
        var m = Go(name).AddComponent<MenuController>();
        m.menus = new GameObject[count];
        for (int i = 0; i < count; i++) m.menus[i] = Go(name + i, m.transform, 0, 0, 0, false);
        m.rematchMenu = rematchMenu;
        return m;
    }

    // The main fader starts on and clear; a player's starts off and covering, so its Fade reveals.
    static GameObject Fader(string name, bool on)
    {
        var g = Go(name);
        var img = g.AddComponent<Image>();
        img.enabled = on;
        img.color = new Color(0, 0, 0, on ? 0 : 1);
        var f = g.AddComponent<ImgFade>();
        f.fadeTime = 1;
        f.fadingOut = !on;
        f.enabled = on;
        return g;
    }

    /// <summary>
    /// A player's UI starts inactive, with a Canvas and a PlayerUI.
    /// </summary>
    static GameObject UI(string name)
    {
        var g = Go(name, null, 0, 0, 0, false);
        g.AddComponent<Canvas>();
        g.AddComponent<PlayerUI>();
        return g;
    }

    /// <summary>
    /// A door is a solid 1-unit box with a PhotonView, a Door script with dir 1 and an occlusion
    /// portal, all on the same object.
    /// </summary>
    static GameObject Door(string name, float x, float y, float z, bool oneWay)
    {
        var g = Box(Go(name, null, x, y, z), 1, false).gameObject;
        g.AddComponent<PhotonView>();
        var d = g.AddComponent<Door>();
        d.dir = 1;
        d.oneWay = oneWay;
        d.occPortal = g.AddComponent<OcclusionPortal>();
        return g;
    }

    /// <summary>
    /// A solid 0.8-unit cabinet; its open, close and lock sounds are all the one Sound prefab
    /// passed in.
    /// </summary>
    static Cabinet4 Cabinet(string name, float x, float y, float z, GameObject sound)
    {
        var g = Box(Go(name, null, x, y, z), 0.8f, false).gameObject;
        g.AddComponent<PhotonView>();
        var c = g.AddComponent<Cabinet4>();
        c.dir = 1;
        c.cabOpen = c.cabClose = c.lockSound = sound;
        return c;
    }

    // A LeftHand item in the scene or, by name only, a prefab that the spawners instantiate.
    static LeftHand Item(GameObject g, bool changeName)
    {
        // Two colliders: a solid 0.3 box for the body and a 0.4 trigger box that starts disabled.
        var main = Box(g, 0.3f, false);
        var trigger = Box(g, 0.4f, true);
        trigger.enabled = false;
        g.AddComponent<Rigidbody>();
        g.AddComponent<PhotonView>();
        g.AddComponent<NetworkMovementRB>();
        var l = g.AddComponent<LeftHand>();
        l.mainCol = main;
        l.triggerCol = trigger;
        l.changeName = changeName;
        return l;
    }

    /// <summary>
    /// Makes a prefab of that name and turns it into an item with changeName true.
    /// </summary>
    static GameObject Item(string name)
    {
        var g = Prefab(name);
        Item(g, true);
        return g;
    }

    /// <summary>
    /// Builds an item prefab, then adds the script that matches its exact name; names with no case,
    /// such as Knife and Sponge, stay plain items.
    /// </summary>
    static GameObject Weapon(string name)
    {
        var g = Item(name);
        var l = g.GetComponent<LeftHand>();
        // Each call makes a fresh inactive Effect child half a unit ahead on z.
        GameObject Effect() => Go("Effect", g.transform, 0, 0, 0.5f, false);
        switch (name)
        {
            case "Grenade":
                var gr = l.grenade = g.AddComponent<Grenade>();
                gr.rb = g.GetComponent<Rigidbody>();
                gr.mainCollider = l.mainCol as BoxCollider;
                // The grenade ends up with three box colliders: the item's two and a 3-unit
                // trigger as its poison area.
                gr.poisonCol = Box(g, 3, true);
                gr.explosiveEffect = P("Smoke");
                break;
            case "sword of light": case "hammer": l.swinger = g.AddComponent<Swinger>(); break;
            case "Water Gun":
                var w = l.waterGun = g.AddComponent<WaterGun>();
                w.waterEffect = Effect();
                w.waterLength = 5;
                l.aimable = true;
                break;
            case "Turret":
                var t = l.turrent = g.AddComponent<Turrent>();
                // Three ball children; Cannonball.Fire hides balls[curBallCount - 1], so they go
                // out from the last one down.
                t.balls = new[] { Go("Ball1", g.transform), Go("Ball2", g.transform), Go("Ball3", g.transform) };
                t.shootPos = Go("Muzzle", g.transform, 0, 0, 1).transform;
                var ball = Prefab("Cannonball");
                Box(ball, 0.3f, true);
                ball.AddComponent<Rigidbody>();
                ball.AddComponent<PhotonView>();
                ball.AddComponent<Cannonball>();
                ball.AddComponent<DestroyTimer>().timeToDestroy = 5;
                t.bullet = ball;
                break;
            case "Claw":
                var c = l.restrainy = g.AddComponent<BabyRestrainy>();
                c.leftClaw = Go("LeftClaw", g.transform).transform;
                c.rightClaw = Go("RightClaw", g.transform).transform;
                // The broken claw is its own prefab with a PhotonView.
                c.brokenObj = Prefab("Broken Claw");
                c.brokenObj.AddComponent<PhotonView>();
                break;
            case "Laser Light": (l.laser = g.AddComponent<LaserLight>()).effect = Effect(); break;
            case "Fire Extinguisher": (l.fireEx = g.AddComponent<FireExtinguisher>()).effect = Effect(); break;
            case "Blaster": l.blast = g.AddComponent<Blaster>(); break;
            case "Taser": l.taser = g.AddComponent<Taser>(); break;
        }
        return g;
    }

    /// <summary>
    /// Builds a trap prefab; LaserTrap returns early with only its inactive Beam child and a length
    /// of 4, so it gets no collider or body. StunTrap gets a 1-unit trigger, a kinematic body and
    /// its script; any other name gets the same trigger and body, plus End1 and End2 children three
    /// units to either side on z and a SlipperyFloor that uses Smoke.
    /// </summary>
    static GameObject Trap(string name)
    {
        var g = Prefab(name);
        g.AddComponent<PhotonView>();
        if (name == "LaserTrap")
        {
            var l = g.AddComponent<LaserTrap>();
            l.laserEffect = Go("Beam", g.transform, 0, 0, 0, false);
            l.laserLength = 4;
            return g;
        }
        Box(g, 1, true);
        g.AddComponent<Rigidbody>().isKinematic = true;
        if (name == "StunTrap") g.AddComponent<StunTrap>();
        else
        {
            Go("End1", g.transform, 0, 0, -3);
            Go("End2", g.transform, 0, 0, 3);
            g.AddComponent<SlipperyFloor>().explosion = P("Smoke");
        }
        return g;
    }
}
