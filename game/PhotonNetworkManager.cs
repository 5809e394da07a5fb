/*
 * Runs Photon (PUN) matchmaking and session setup for a Unity game. It connects to Photon, joins
 * named lobbies, lists open rooms in a scrolling UI, creates public and password-derived private
 * rooms, and spawns the local player or players when a match starts. Several members share state:
 * curGameMode (0 to 3) decides which lobby list, menu page and respawn RPC is used; isDad decides
 * which role the local player spawns as; gameName and gameNum make up room names; roomsList caches
 * the last room list for both list views. A normal match goes Rematch, then RematchReady, then
 * RematchAdd on every client, and once all players are counted the master client sends the respawn
 * for the current mode.
 */
using System;
using UnityEngine;

[Serializable]
public class PhotonNetworkManager : MonoBehaviour
{
	/// <summary>
	/// Only resets the local started flag and asks the chat box to clear itself. Leaving the Photon
	/// room is done separately by DisconnectGame.
	/// </summary>
	public virtual void  LeaveFamilyGathering (  )
	{
		gameStarted = false;
		chatBox.SendMessage ( "ClearChatBox" );
		return;
	}

	/// <summary>
	/// The three public room creators differ only in the name prefix (FG_, THG_, TGD_).
	/// GenerateGameName runs first so each room gets a fresh 8-digit suffix. For example, gameName
	/// "TestRoom1" with gameNum "00012345" gives "FG_TestRoom100012345".
	/// </summary>
	public virtual void  CreateFamilyGatheringGame (  )
	{
		gameStarted = true;
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		// Convert.ToByte throws OverflowException outside 0..255. The player count buttons keep
		// maxPlayer within 2..8.
		roomOptions.maxPlayers = System.Convert.ToByte ( maxPlayer );
		string roomName = ( "FG_" + gameName ) + gameNum;
		// Room creation completes asynchronously. The result arrives through Photon callbacks such
		// as OnJoinedRoom and OnPhotonJoinRoomFailed.
		PhotonNetwork.CreateRoom ( roomName , roomOptions , PhotonNetwork.lobby );
		return;
	}

	/// <summary>
	/// Same as CreateFamilyGatheringGame, but with the THG_ prefix.
	/// </summary>
	public virtual void  CreateTheHungryGame (  )
	{
		gameStarted = true;
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = System.Convert.ToByte ( maxPlayer );
		string roomName = ( "THG_" + gameName ) + gameNum;
		PhotonNetwork.CreateRoom ( roomName , roomOptions , PhotonNetwork.lobby );
		return;
	}

	/// <summary>
	/// Same as CreateFamilyGatheringGame, but with the TGD_ prefix.
	/// </summary>
	public virtual void  CreateTheGreatDadlympics (  )
	{
		gameStarted = true;
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = System.Convert.ToByte ( maxPlayer );
		string roomName = ( "TGD_" + gameName ) + gameNum;
		PhotonNetwork.CreateRoom ( roomName , roomOptions , PhotonNetwork.lobby );
		return;
	}

	/// <summary>
	/// Private rooms share their prefix scheme with the public ones, but the visible name gets a
	/// 12-character digest suffix from PrivateRoomName. privatePass must not be null, because its
	/// Length is read.
	/// </summary>
	public virtual void  CreatePrivateGreatDadlympics (  )
	{
		gameStarted = true;
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = System.Convert.ToByte ( maxPlayer );
		string pass = privatePass;
		// Pads the password to 12 characters with 'X'. "abc" becomes "abcXXXXXXXXX", and an empty
		// password becomes twelve X's. A password of 12 or more characters is used unchanged.
		// JoinPrivateServer pads the same way, so both sides hash the same string.
		for(int i = privatePass.Length; i < 12; i++)
		{
			pass = pass + "X";
		}
		// The prefixed base name plus the password decide the suffix. Joining later recomputes the
		// name from this same base.
		string roomName = PrivateRoomName ( ( "TGD_" + gameName ) + gameNum , pass );
		PhotonNetwork.CreateRoom ( roomName , roomOptions , PhotonNetwork.lobby );
		return;
	}

	/// <summary>
	/// Private version of the THG_ room. The padding and naming follow
	/// CreatePrivateGreatDadlympics.
	/// </summary>
	public virtual void  CreatePrivateHungryGame (  )
	{
		gameStarted = true;
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = System.Convert.ToByte ( maxPlayer );
		string pass = privatePass;
		for(int i = privatePass.Length; i < 12; i++)
		{
			pass = pass + "X";
		}
		string roomName = PrivateRoomName ( ( "THG_" + gameName ) + gameNum , pass );
		PhotonNetwork.CreateRoom ( roomName , roomOptions , PhotonNetwork.lobby );
		return;
	}

	/// <summary>
	/// Private version of the FG_ room. The padding and naming follow CreatePrivateGreatDadlympics.
	/// </summary>
	public virtual void  CreatePrivateFamilyGatheringGame (  )
	{
		gameStarted = true;
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = System.Convert.ToByte ( maxPlayer );
		string pass = privatePass;
		for(int i = privatePass.Length; i < 12; i++)
		{
			pass = pass + "X";
		}
		string roomName = PrivateRoomName ( ( "FG_" + gameName ) + gameNum , pass );
		PhotonNetwork.CreateRoom ( roomName , roomOptions , PhotonNetwork.lobby );
		return;
	}

	/// <summary>
	/// Caps at 8. Both labels are rewritten even when the value is already at the cap, so they stay
	/// in sync with maxPlayer.
	/// </summary>
	public virtual void  IncreasePlayerCount (  )
	{
		if ( maxPlayer < 8 )
		{
			maxPlayer++;
		}
		maxPlayerText.text = maxPlayer.ToString (  );
		maxPlayerText2.text = maxPlayer.ToString (  );
		return;
	}

	/// <summary>
	/// Floors at 2, the smallest room the mode rooms are created with.
	/// </summary>
	public virtual void  DecreasePlayerCount (  )
	{
		if ( maxPlayer > 2 )
		{
			maxPlayer--;
		}
		maxPlayerText.text = maxPlayer.ToString (  );
		maxPlayerText2.text = maxPlayer.ToString (  );
		return;
	}

	/// <summary>
	/// An empty name is replaced with a random entry from dadNames. Random.Range(int, int) excludes
	/// its upper bound, so the index runs from 0 to Length-1. dadNames must not be empty.
	/// </summary>
	public virtual void  ChangeLobbyName ( string input )
	{
		lobbyName = input;
		if ( lobbyName == string.Empty )
		{
			lobbyName = dadNames[UnityEngine.Random.Range(0, dadNames.Length)];
		}
		// Saves the name so Start can restore it on later launches.
		PlayerPrefs.SetString ( "LobbyName" , lobbyName );
		return;
	}

	/// <summary>
	/// Steps forward and wraps. With 4 modes, index 3 goes back to 0. The label shows the selected
	/// GameObject's name.
	/// </summary>
	public virtual void  UpGameMode (  )
	{
		if ( curGameMode < gameModes.Length - 1 )
		{
			curGameMode++;
		}
		else
		{
			curGameMode = 0;
		}
		gameModeText.text = gameModes[curGameMode].name;
		// Everything is hidden first so only the newly selected mode panel stays active.
		DeactivateGameModes (  );
		gameModes[curGameMode].SetActive ( true );
		return;
	}

	/// <summary>
	/// Steps back. From 0 it wraps to the last index.
	/// </summary>
	public virtual void  DownGameMode (  )
	{
		if ( curGameMode > 0 )
		{
			curGameMode--;
		}
		else
		{
			curGameMode = gameModes.Length - 1;
		}
		gameModeText.text = gameModes[curGameMode].name;
		DeactivateGameModes (  );
		gameModes[curGameMode].SetActive ( true );
		return;
	}

	/// <summary>
	/// No range check is made: input must be a valid index into gameModes.
	/// </summary>
	public virtual void  SetGameMode ( int input )
	{
		curGameMode = input;
		gameModeText.text = gameModes[curGameMode].name;
		DeactivateGameModes (  );
		gameModes[curGameMode].SetActive ( true );
		return;
	}

	public virtual void  DeactivateGameModes (  )
	{
		for(int i = 0; i < gameModes.Length; i++)
		{
			gameModes[i].SetActive ( false );
		}
		return;
	}

	/// <summary>
	/// The private-mode carousel uses the same curGameMode as the public one but wraps against
	/// priGameModes.Length.
	/// </summary>
	public virtual void  UpPriGameMode (  )
	{
		if ( curGameMode < priGameModes.Length - 1 )
		{
			curGameMode++;
		}
		else
		{
			curGameMode = 0;
		}
		priGameModeText.text = priGameModes[curGameMode].name;
		DeactivatePriGameModes (  );
		priGameModes[curGameMode].SetActive ( true );
		return;
	}

	public virtual void  DownPriGameMode (  )
	{
		if ( curGameMode > 0 )
		{
			curGameMode--;
		}
		else
		{
			curGameMode = priGameModes.Length - 1;
		}
		priGameModeText.text = priGameModes[curGameMode].name;
		DeactivatePriGameModes (  );
		priGameModes[curGameMode].SetActive ( true );
		return;
	}

	/// <summary>
	/// No range check is made: input must be a valid index into priGameModes.
	/// </summary>
	public virtual void  SetPriGameMode ( int input )
	{
		curGameMode = input;
		priGameModeText.text = priGameModes[curGameMode].name;
		DeactivatePriGameModes (  );
		priGameModes[curGameMode].SetActive ( true );
		return;
	}

	public virtual void  DeactivatePriGameModes (  )
	{
		for(int i = 0; i < priGameModes.Length; i++)
		{
			priGameModes[i].SetActive ( false );
		}
		return;
	}

	/// <summary>
	/// netView is cached here because every RPC this class sends goes through it.
	/// </summary>
	public virtual void  Start (  )
	{
		netView = GetComponent<PhotonView>();
		// GetInt returns 0 for a missing key. On the first launch a random name is picked and
		// saved through ChangeLobbyName. Later launches read the saved "LobbyName" back.
		if ( PlayerPrefs.GetInt ( "DadNameWasSet" ) == 0 )
		{
			ChangeLobbyName ( dadNames[UnityEngine.Random.Range(0, dadNames.Length)] );
			PlayerPrefs.SetInt ( "DadNameWasSet" , 1 );
		}
		else
			lobbyName = PlayerPrefs.GetString ( "LobbyName" );
		// The input field shows the current name in either case.
		lobbyInputField.text = lobbyName;
		return;
	}

	[PunRPC]
	public virtual void  SetAlternate ( bool input )
	{
		// RPC target that stores a flag sent by another client.
		alternateCharacters = input;
		return;
	}

	[PunRPC]
	public virtual void  SetSpectate ( bool input )
	{
		// RPC target that stores the spectate setting and logs it.
		allowSpectate = input;
		print ( input + " whyyyyyyyy" );
		return;
	}

	public virtual void  ConnectToPhoton (  )
	{
		// The version string is passed to Photon so that only clients using the same version are
		// matched together.
		PhotonNetwork.ConnectUsingSettings ( version );
		// Both rates are set to 15 per second, applied together with the connection attempt.
		PhotonNetwork.sendRate = 15;
		PhotonNetwork.sendRateOnSerialize = 15;
		// Starts polling for the connection result.
		StartCoroutine ( ConfirmConnection (  ) );
		return;
	}

	/// <summary>
	/// StartCoroutine runs this up to its first yield at once, so the first check almost always
	/// happens before the connection is up. While disconnected it waits 0.1 s and calls
	/// ConnectToPhoton again, which starts a fresh check. This repeats until connected.
	/// </summary>
	public virtual System.Collections.IEnumerator ConfirmConnection (  )
	{
		if ( ! PhotonNetwork.connected )
		{
			yield return new WaitForSeconds ( 0.1f );
			print ( "Retrying" );
			ConnectToPhoton (  );
		}
		else
			print ( "Connected" );
	}

	public virtual void  PhotonOfflineMode (  )
	{
		// In offline mode, room creation and PhotonNetwork.Instantiate run locally without a
		// server.
		PhotonNetwork.offlineMode = true;
		return;
	}

	/// <summary>
	/// Sent to all clients when a two-player room fills, or from StartMatch_FG. Each client reopens
	/// the menu in rematch state, which is the entry point of the ready-count flow.
	/// </summary>
	[PunRPC]
	public virtual void  Rematch (  )
	{
		Instantiate ( rematcher );
		menuObj.SetActive ( true );
		menuObj.SendMessage ( "Rematch" );
		return;
	}

	/// <summary>
	/// Waits one frame before hiding the menu, then 1 s more, and then tells every client to count
	/// this player as ready.
	/// </summary>
	public virtual System.Collections.IEnumerator RematchReady (  )
	{
		yield return null;
		menuObj.SendMessage ( "DeactivateAll" );
		yield return new WaitForSeconds ( 1f );
		netView.RPC ( "RematchAdd" , PhotonTargets.All );
	}

	public virtual void  JoinRandomMatch (  )
	{
		PhotonNetwork.JoinRandomRoom (  );
		return;
	}

	/// <summary>
	/// Each client keeps its own counter. In a 3-player room, the third RematchAdd makes rmCount 3,
	/// which equals playerCount, so the counter resets and the match starts.
	/// </summary>
	[PunRPC]
	public virtual System.Collections.IEnumerator RematchAdd (  )
	{
		rmCount++;
		if ( rmCount == PhotonNetwork.room.playerCount )
		{
			rmCount = 0;
			menuObj.SendMessage ( "ChangeToMenu" , 3 );
			yield return new WaitForSeconds ( 2f );
			fader.SendMessage ( "Fade" );
			yield return new WaitForSeconds ( 1f );
			// Only the master client triggers spawning, so each player spawns once.
			if ( PhotonNetwork.isMasterClient )
			{
				// Mode 0 goes through RespawnPlayers, which gives the two players opposite roles.
				// The other modes broadcast a mode-specific respawn RPC to all clients.
				if ( curGameMode == 0 )
				{
					RespawnPlayers (  );
				}
				if ( curGameMode == 1 )
				{
					netView.RPC ( "RespawnLotsOfPlayers" , PhotonTargets.All );
				}
				if ( curGameMode == 2 )
				{
					netView.RPC ( "RespawnHungryPlayers" , PhotonTargets.All );
				}
				if ( curGameMode == 3 )
				{
					netView.RPC ( "RespawnDadlympians" , PhotonTargets.All );
				}
			}
		}
	}

	/// <summary>
	/// Creates the two-player room used by standard matchmaking, with no prefix. Normally nothing
	/// more happens here: spawning waits for a second player, through OnPhotonPlayerConnected.
	/// </summary>
	public virtual System.Collections.IEnumerator CreateGame (  )
	{
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = 2;
		PhotonNetwork.CreateRoom ( gameName + gameNum , roomOptions , PhotonNetwork.lobby );
		// The developer shortcuts are read 1 s after the create request.
		yield return new WaitForSeconds ( 1f );
		if ( devCommands )
		{
			// Holding 1, 3 and 5 spawns the local player as dad at once. This branch is checked
			// first, so holding 1, 3, 4 and 5 also spawns dad.
			if ( Input.GetKey ( "1" ) && Input.GetKey ( "3" ) && Input.GetKey ( "5" ) )
			{
				gameStarted = true;
				menuObj.SendMessage ( "CloseMenu" );
				aud.clip = daddySong;
				aud.Play (  );
				GameObject newPlayer = PhotonNetwork.Instantiate ( "dadObj" , dadSpawnPos.position , dadSpawnPos.rotation , 0 );
				playerObj = newPlayer;
				// player1Input is pointed at the new object's controller, item targeting, crouch
				// and animator. Child 1 must hold the animator and child 0 the camera with the
				// menu helper and AudioListener.
				player1Input.myPlayer = newPlayer.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
				player1Input.dadItem = newPlayer.GetComponent<DadItemTargeting>(  );
				player1Input.dadCrouch = newPlayer.GetComponent<Crouch>(  );
				player1Input.dadAnim = newPlayer.transform.GetChild ( 1 ).GetComponent<DadAnimator>(  );
				player1Input.igmh = newPlayer.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
				newPlayer.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
				itemSpawner.SendMessage ( "NetworkSpawnObjects" );
				isDad = true;
				yield break;
			}
			// Holding 1, 3 and 4 spawns the local player as baby and starts the clocks.
			if ( Input.GetKey ( "1" ) && Input.GetKey ( "3" ) && Input.GetKey ( "4" ) )
			{
				gameStarted = true;
				aud.clip = babySong;
				aud.Play (  );
				menuObj.SendMessage ( "CloseMenu" );
				GameObject newPlayer = PhotonNetwork.Instantiate ( "babyObj" , babySpawnPos.position , babySpawnPos.rotation , 0 );
				playerObj = newPlayer;
				player1Input.myPlayer = newPlayer.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
				player1Input.babyItem = newPlayer.GetComponent<ItemTargeting>(  );
				player1Input.babyAnim = newPlayer.transform.GetChild ( 1 ).GetComponent<BabyAnimator>(  );
				player1Input.igmh = newPlayer.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
				player1Input.deathCam = newPlayer.transform.GetChild ( 2 ).GetComponent<DeathCam>(  );
				newPlayer.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
				gameStateController.SendMessage ( "StartClocks" );
				itemSpawner.SendMessage ( "NetworkSpawnObjects" );
				yield break;
			}
		}
	}

	/// <summary>
	/// Local counterpart of the Rematch RPC, for when there is no network room.
	/// </summary>
	public virtual void  OfflineRematch (  )
	{
		Instantiate ( rematcher );
		menuObj.SetActive ( true );
		menuObj.SendMessage ( "Rematch" );
		return;
	}

	public virtual void  RestartForOffline (  )
	{
		CreateOfflineGame (  );
		return;
	}

	/// <summary>
	/// Sets up local split screen with player 1 as dad and player 2 as baby. The room is created
	/// before the Instantiate calls, because PhotonNetwork.Instantiate needs a joined room.
	/// </summary>
	public virtual void  CreateOfflineGame (  )
	{
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = 2;
		aud.clip = daddySong;
		aud.Play (  );
		PhotonNetwork.CreateRoom ( gameName + gameNum , roomOptions , PhotonNetwork.lobby );
		gameStarted = true;
		menuObj.SendMessage ( "CloseMenu" );
		// Prefab child layout is assumed: 0 is the camera (Camera, AudioListener,
		// InGameMenuHelper), 1 the animator, 2 the DeathCam on the baby.
		GameObject p1Obj = PhotonNetwork.Instantiate ( "dadObj" , dadSpawnPos.position , dadSpawnPos.rotation , 0 );
		playerObj = p1Obj;
		player1Input.myPlayer = p1Obj.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player1Input.dadItem = p1Obj.GetComponent<DadItemTargeting>(  );
		player1Input.dadCrouch = p1Obj.GetComponent<Crouch>(  );
		player1Input.dadAnim = p1Obj.transform.GetChild ( 1 ).GetComponent<DadAnimator>(  );
		player1Input.igmh = p1Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		player1Input.useKeyboardOnly = PlayerPrefs.GetInt ( "P1UseKeyboard" , 0 ) == 1;
		// The cast matters. A literal 0 converts implicitly to SendMessageOptions, so without it
		// the options overload would be chosen and no value would be sent. The 1 passed for player
		// 2 is not a literal zero and reaches the object overload.
		p1Obj.transform.GetChild ( 0 ).SendMessage ( "UseSplitScreen" , (object)0 );
		player1UI.SetActive ( true );
		player1UI.SendMessage ( "UseSplitUI" );
		player1UI.SendMessage ( "UpdateCanvas" , p1Obj.transform.GetChild ( 0 ).GetComponent<Camera>(  ) );
		p1Obj.SendMessage ( "UseSplitUI" , "1" );
		// Only player 1's AudioListener is enabled, so one listener is active in the scene.
		p1Obj.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
		isDad = true;
		GameObject p2Obj = PhotonNetwork.Instantiate ( "babyObj" , babySpawnPos.position , babySpawnPos.rotation , 0 );
		// Player 2's helper loses menu control so that only player 1 drives the pause menu. Player
		// 1's helper is given player 2's camera instead.
		p2Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  ).DeactivateMenuControl (  );
		p1Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  ).otherCam = p2Obj.transform.GetChild ( 0 ).gameObject;
		// Player 2's screen cover is switched on here and faded out 5 s later by FadePlayer2.
		player2fader.GetComponent<UnityEngine.UI.Image>(  ).enabled = true;
		player2fader.GetComponent<ImgFade>(  ).enabled = true;
		player2Input.myPlayer = p2Obj.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player2Input.babyItem = p2Obj.GetComponent<ItemTargeting>(  );
		player2Input.babyAnim = p2Obj.transform.GetChild ( 1 ).GetComponent<BabyAnimator>(  );
		player2Input.deathCam = p2Obj.transform.GetChild ( 2 ).GetComponent<DeathCam>(  );
		player1Input.igmh2 = p2Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		player2UI.SetActive ( true );
		player2UI.SendMessage ( "UseSplitUI" );
		player2UI.SendMessage ( "UpdateCanvas" , p2Obj.transform.GetChild ( 0 ).GetComponent<Camera>(  ) );
		p2Obj.SendMessage ( "UseSplitUI" , "2" );
		p2Obj.transform.GetChild ( 0 ).SendMessage ( "UseSplitScreen" , 1 );
		// If player 1 uses the keyboard, player 2 takes joystick "1". Otherwise player 2 uses
		// joystick "2".
		if ( PlayerPrefs.GetInt ( "P1UseKeyboard" , 0 ) == 1 )
		{
			player2Input.joystickNum = "1";
		}
		else
			player2Input.joystickNum = "2";
		gameStateController.SendMessage ( "StartClocks" );
		itemSpawner.SendMessage ( "NetworkSpawnObjects" );
		// Only the Text and Image components are disabled. The objects stay active, and objects
		// with neither component are left as they are.
		for(int k = 0; k < inGameObjsToHide.Length; k++)
		{
			if ( inGameObjsToHide[k].GetComponent<UnityEngine.UI.Text>(  ) )
			{
				inGameObjsToHide[k].GetComponent<UnityEngine.UI.Text>(  ).enabled = false;
			}
			if ( inGameObjsToHide[k].GetComponent<UnityEngine.UI.Image>(  ) )
			{
				inGameObjsToHide[k].GetComponent<UnityEngine.UI.Image>(  ).enabled = false;
			}
		}
		// Both split-screen option menus get the two player cameras.
		splitMenu.p1 = p1Obj.transform.GetChild ( 0 ).gameObject;
		splitMenu.p2 = p2Obj.transform.GetChild ( 0 ).gameObject;
		splitMenu2.p1 = p1Obj.transform.GetChild ( 0 ).gameObject;
		splitMenu2.p2 = p2Obj.transform.GetChild ( 0 ).gameObject;
		StartCoroutine ( FadePlayer2 (  ) );
		return;
	}

	/// <summary>
	/// Mirror of CreateOfflineGame: player 1 is baby and player 2 is dad. playerObj is overwritten
	/// at the second spawn, so it ends up referring to player 2's dad object.
	/// </summary>
	public virtual void  CreateOfflineGame2 (  )
	{
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = 2;
		aud.clip = daddySong;
		aud.Play (  );
		PhotonNetwork.CreateRoom ( gameName + gameNum , roomOptions , PhotonNetwork.lobby );
		gameStarted = true;
		menuObj.SendMessage ( "CloseMenu" );
		GameObject p1Obj = PhotonNetwork.Instantiate ( "babyObj" , babySpawnPos.position , babySpawnPos.rotation , 0 );
		playerObj = p1Obj;
		// Here player 1's screen cover is used, and FadePlayer1 fades it out.
		player1fader.GetComponent<UnityEngine.UI.Image>(  ).enabled = true;
		player1fader.GetComponent<ImgFade>(  ).enabled = true;
		player1Input.myPlayer = p1Obj.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player1Input.babyItem = p1Obj.GetComponent<ItemTargeting>(  );
		player1Input.babyAnim = p1Obj.transform.GetChild ( 1 ).GetComponent<BabyAnimator>(  );
		player1Input.deathCam = p1Obj.transform.GetChild ( 2 ).GetComponent<DeathCam>(  );
		player1Input.igmh = p1Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		player1Input.useKeyboardOnly = PlayerPrefs.GetInt ( "P1UseKeyboard" , 0 ) == 1;
		p1Obj.transform.GetChild ( 0 ).SendMessage ( "UseSplitScreen" , (object)0 );
		player1UI.SetActive ( true );
		player1UI.SendMessage ( "UseSplitUI" );
		player1UI.SendMessage ( "UpdateCanvas" , p1Obj.transform.GetChild ( 0 ).GetComponent<Camera>(  ) );
		p1Obj.SendMessage ( "UseSplitUI" , "1" );
		p1Obj.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
		isDad = true;
		GameObject p2Obj = PhotonNetwork.Instantiate ( "dadObj" , dadSpawnPos.position , dadSpawnPos.rotation , 0 );
		playerObj = p2Obj;
		p2Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  ).DeactivateMenuControl (  );
		p1Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  ).otherCam = p2Obj.transform.GetChild ( 0 ).gameObject;
		player2Input.myPlayer = p2Obj.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player2Input.dadItem = p2Obj.GetComponent<DadItemTargeting>(  );
		player2Input.dadCrouch = p2Obj.GetComponent<Crouch>(  );
		player2Input.dadAnim = p2Obj.transform.GetChild ( 1 ).GetComponent<DadAnimator>(  );
		player1Input.igmh2 = p2Obj.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		player2UI.SetActive ( true );
		player2UI.SendMessage ( "UseSplitUI" );
		player2UI.SendMessage ( "UpdateCanvas" , p2Obj.transform.GetChild ( 0 ).GetComponent<Camera>(  ) );
		p2Obj.SendMessage ( "UseSplitUI" , "2" );
		p2Obj.transform.GetChild ( 0 ).SendMessage ( "UseSplitScreen" , 1 );
		gameStateController.SendMessage ( "StartClocks" );
		itemSpawner.SendMessage ( "NetworkSpawnObjects" );
		if ( PlayerPrefs.GetInt ( "P1UseKeyboard" , 0 ) == 1 )
		{
			player2Input.joystickNum = "1";
		}
		else
			player2Input.joystickNum = "2";
		splitMenu.p1 = p1Obj.transform.GetChild ( 0 ).gameObject;
		splitMenu.p2 = p2Obj.transform.GetChild ( 0 ).gameObject;
		splitMenu2.p1 = p1Obj.transform.GetChild ( 0 ).gameObject;
		splitMenu2.p2 = p2Obj.transform.GetChild ( 0 ).gameObject;
		for(int k = 0; k < inGameObjsToHide.Length; k++)
		{
			if ( inGameObjsToHide[k].GetComponent<UnityEngine.UI.Text>(  ) )
			{
				inGameObjsToHide[k].GetComponent<UnityEngine.UI.Text>(  ).enabled = false;
			}
			if ( inGameObjsToHide[k].GetComponent<UnityEngine.UI.Image>(  ) )
			{
				inGameObjsToHide[k].GetComponent<UnityEngine.UI.Image>(  ).enabled = false;
			}
		}
		StartCoroutine ( FadePlayer1 (  ) );
		return;
	}

	/// <summary>
	/// The cover stays up for 5 s before fading.
	/// </summary>
	public virtual System.Collections.IEnumerator FadePlayer1 (  )
	{
		yield return new WaitForSeconds ( 5f );
		player1fader.SendMessage ( "Fade" );
	}

	/// <summary>
	/// The cover stays up for 5 s before fading.
	/// </summary>
	public virtual System.Collections.IEnumerator FadePlayer2 (  )
	{
		yield return new WaitForSeconds ( 5f );
		player2fader.SendMessage ( "Fade" );
	}

	/// <summary>
	/// Stored as typed. Padding to 12 characters happens when a private room is created.
	/// </summary>
	public virtual void  SetPass ( string input )
	{
		privatePass = input;
		return;
	}

	/// <summary>
	/// Stored as typed. Padding happens in JoinPrivateServer.
	/// </summary>
	public virtual void  SetJoinPass ( string input )
	{
		privateJoinPass = input;
		return;
	}

	/// <summary>
	/// Two-player private room with no mode prefix. The name is the digest-suffixed gameName +
	/// gameNum.
	/// </summary>
	public virtual void  CreatePrivateGame (  )
	{
		GenerateGameName (  );
		RoomOptions roomOptions = new RoomOptions (  );
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = 2;
		string pass = privatePass;
		for(int i = privatePass.Length; i < 12; i++)
		{
			pass = pass + "X";
		}
		PhotonNetwork.CreateRoom ( PrivateRoomName ( gameName + gameNum , pass ) , roomOptions , PhotonNetwork.lobby );
		return;
	}

	public virtual void  ChangeName ( string input )
	{
		gameName = input;
		return;
	}

	/// <summary>
	/// RPC target that sets the local role.
	/// </summary>
	[PunRPC]
	public virtual void  SetIsDad ( bool input )
	{
		isDad = input;
		return;
	}

	/// <summary>
	/// Flips the role after 0.1 s, so code that reads isDad in the same frame still sees the old
	/// value.
	/// </summary>
	[PunRPC]
	public virtual System.Collections.IEnumerator ToggleDaddy (  )
	{
		yield return new WaitForSeconds ( 0.1f );
		isDad = ! isDad;
	}

	/// <summary>
	/// Caches the room list for both views. The "Private" lobby gets the password-style list with
	/// search. Every other lobby gets the plain list.
	/// </summary>
	public virtual void  OnReceivedRoomListUpdate (  )
	{
		roomsList = PhotonNetwork.GetRoomList (  );
		if ( PhotonNetwork.lobby.Name == "Private" )
		{
			RefreshPrivateList (  );
		}
		else
			RefreshList (  );
		return;
	}

	public virtual void  JoinALobby (  )
	{
		// Skipped in offline mode. Otherwise this joins the lobby named curLobby, which leads to
		// OnJoinedLobby and room list updates.
		if ( ! PhotonNetwork.offlineMode )
		{
			PhotonNetwork.JoinLobby ( new TypedLobby ( curLobby ,  LobbyType.Default  ) );
		}
		return;
	}

	/// <summary>
	/// Switching lobby joins the new one at once.
	/// </summary>
	public virtual void  ChangeLobby ( string input )
	{
		curLobby = input;
		JoinALobby (  );
		return;
	}

	/// <summary>
	/// Redraws from the cached roomsList. No new list is requested from the server.
	/// </summary>
	public virtual void  ChangeSearch ( string input )
	{
		searchInput = input;
		RefreshPrivateList (  );
		return;
	}

	/// <summary>
	/// Holds the full listed name of the selected private room, digest suffix included.
	/// </summary>
	public virtual void  ChangeJoinGameName ( string input )
	{
		joinGameName = input;
		return;
	}

	public virtual void  TurnOnJoinPrivate (  )
	{
		joinGameButton.SetActive ( true );
		return;
	}

	/// <summary>
	/// No lobby is joined automatically on connecting. JoinALobby does that.
	/// </summary>
	public virtual void  OnConnectedToMaster (  )
	{
		return;
	}

	public virtual void  OnJoinedLobby (  )
	{
		// Clients will load whatever level the master client loads.
		PhotonNetwork.automaticallySyncScene = true;
		// Only the "StandardMatchmaking" lobby matches automatically: a dad creates a room, and
		// anyone else keeps trying random rooms. Other lobbies wait for the player to pick a room.
		if ( PhotonNetwork.lobby.Name == "StandardMatchmaking" )
		{
			if ( isDad )
			{
				StartCoroutine ( CreateGame (  ) );
			}
			else
				TryToJoinRandom (  );
		}
		return;
	}

	/// <summary>
	/// Retries every 0.1 s through RetryRandom until PhotonNetwork.room is set. Each retry requests
	/// another random join and logs a line.
	/// </summary>
	public virtual void  TryToJoinRandom (  )
	{
		if ( PhotonNetwork.room == null )
		{
			PhotonNetwork.JoinRandomRoom (  );
			StartCoroutine ( RetryRandom (  ) );
		}
		return;
	}

	public virtual System.Collections.IEnumerator RetryRandom (  )
	{
		yield return new WaitForSeconds ( 0.1f );
		print ( "failed to join game" );
		TryToJoinRandom (  );
	}

	public virtual void  DisconnectFromPhoton (  )
	{
		PhotonNetwork.Disconnect (  );
		return;
	}

	/// <summary>
	/// Rebuilds the public list. Destroy takes effect at the end of the frame, but new entries are
	/// placed only by their counter i.
	/// </summary>
	public virtual void  RefreshList (  )
	{
		foreach ( Transform child in listObj.transform )
		{
			Destroy ( child.gameObject );
		}
		int i = 0;
		if ( roomsList != null )
		{
			for(int k = 0; k < roomsList.Length; k++)
			{
				// Full rooms are skipped.
				if ( roomsList[k].playerCount < roomsList[k].maxPlayers )
				{
					GameObject entry = Instantiate ( gameJoiner );
					entry.transform.SetParent ( listObj.transform , false );
					// Entries are stacked 75 units apart, so the third listed room sits at y =
					// -150.
					entry.transform.localPosition = new Vector3 ( 0.0f , 0 - i * 75 , 0.0f );
					entry.SendMessage ( "SetName" , roomsList[k].name );
					i++;
				}
			}
		}
		// Content height matches the entries: 4 rooms give 300. An empty or not-yet-received list
		// gives 0.
		scrollSize.sizeDelta = new Vector2 ( 550f , 75 * i );
		// Zero-padded to five digits, so 7 shows as "00007".
		activeGamesText.text = i.ToString ( "00000" );
		return;
	}

	public virtual void  OnPhotonJoinRoomFailed (  )
	{
		// A wrong password produces a different digest suffix, so the room name does not exist and
		// the join fails. Only the private lobby shows the message; the log line is written in
		// every case.
		if ( PhotonNetwork.lobby.Name == "Private" && ! PhotonNetwork.inRoom )
		{
			joinErrorObj.SendMessage ( "ActionDone" , "Wrong password!" );
		}
		Debug.Log ( "IncorrectPassword" );
		return;
	}

	/// <summary>
	/// Same layout as RefreshList, with an optional case-insensitive prefix filter. searchInput
	/// must not be null.
	/// </summary>
	public virtual void  RefreshPrivateList (  )
	{
		print ( "Refreshing List..." );
		foreach ( Transform child in listObj.transform )
		{
			Destroy ( child.gameObject );
		}
		int i = 0;
		if ( roomsList != null )
		{
			for(int k = 0; k < roomsList.Length; k++)
			{
				if ( roomsList[k].playerCount < roomsList[k].maxPlayers )
				{
					if ( searchInput != string.Empty )
					{
						// The length check keeps Substring in range. The search "tgd_" matches
						// "TGD_TestRoom1…" but not a shorter name such as "TG".
						if ( roomsList[k].name.Length >= searchInput.Length && roomsList[k].name.Substring ( 0 , searchInput.Length ).ToLower (  ) == searchInput.ToLower (  ) )
						{
							GameObject entry = Instantiate ( gameJoiner );
							entry.transform.SetParent ( listObj.transform , false );
							entry.transform.localPosition = new Vector3 ( 0.0f , 0 - i * 75 , 0.0f );
							entry.SendMessage ( "IsPrivate" );
							entry.SendMessage ( "SetPrivateName" , roomsList[k].name );
							// The room the player selected is highlighted.
							if ( roomsList[k].name.Equals ( joinGameName ) )
							{
								entry.SendMessage ( "SetColor" );
							}
							i++;
						}
					}
					else
					{
						GameObject entry = Instantiate ( gameJoiner );
						entry.transform.SetParent ( listObj.transform , false );
						entry.transform.localPosition = new Vector3 ( 0.0f , 0 - i * 75 , 0.0f );
						entry.SendMessage ( "SetPrivateName" , roomsList[k].name );
						entry.SendMessage ( "IsPrivate" );
						if ( roomsList[k].name.Equals ( joinGameName ) )
						{
							entry.SendMessage ( "SetColor" );
						}
						i++;
					}
				}
			}
		}
		scrollSize.sizeDelta = new Vector2 ( 550f , 75 * i );
		activeGamesText.text = i.ToString ( "00000" );
		return;
	}

	/// <summary>
	/// Joins by exact name, as listed by RefreshList.
	/// </summary>
	public virtual void  JoinServer ( string roomName )
	{
		PhotonNetwork.JoinRoom ( roomName );
		return;
	}

	/// <summary>
	/// Rebuilds the private name from the selected listing. The last 12 characters (the digest
	/// suffix) are removed, and the rest is hashed again with the padded password. It matches only
	/// if the password is the same after padding. joinGameName must be at least 12 characters long,
	/// or Substring throws.
	/// </summary>
	public virtual void  JoinPrivateServer (  )
	{
		string pass = privateJoinPass;
		for(int i = privateJoinPass.Length; i < 12; i++)
		{
			pass = pass + "X";
		}
		print ( PrivateRoomName ( joinGameName.Substring ( 0 , joinGameName.Length - 12 ) , pass ) );
		PhotonNetwork.JoinRoom ( PrivateRoomName ( joinGameName.Substring ( 0 , joinGameName.Length - 12 ) , pass ) );
		return;
	}

	// The lobby shows every room's name, so a private room's name ends in 12 characters of a digest
	// of its name and password, never in the password itself.
	public virtual string PrivateRoomName ( string roomName , string pass )
	{
		byte[] digest = System.Security.Cryptography.SHA256.Create (  ).ComputeHash ( System.Text.Encoding.UTF8.GetBytes ( roomName + pass ) );
		// BitConverter.ToString gives uppercase hex pairs joined by dashes. With the dashes
		// removed that is 64 characters, and the first 12 (the first 6 bytes) are kept. The suffix
		// is always exactly 12 characters, which JoinPrivateServer relies on when it strips it.
		return roomName + System.BitConverter.ToString ( digest ).Replace ( "-" , "" ).Substring ( 0 , 12 );
	}

	/// <summary>
	/// The creator is master when it enters, so it adds itself to the current mode's lobby list.
	/// Clients that join later are added by the master through SpawnPlayerInLobby. Mode 0 has no
	/// list.
	/// </summary>
	public virtual void  OnJoinedRoom (  )
	{
		if ( PhotonNetwork.isMasterClient && curGameMode == 1 )
		{
			lobbyList.AddBaby ( lobbyName , PhotonNetwork.player );
		}
		if ( PhotonNetwork.isMasterClient && curGameMode == 2 )
		{
			lobbyList2.AddBaby ( lobbyName , PhotonNetwork.player );
		}
		if ( PhotonNetwork.isMasterClient && curGameMode == 3 )
		{
			lobbyList3.AddDaddy ( lobbyName , PhotonNetwork.player );
		}
		return;
	}

	/// <summary>
	/// RPC coroutine that spawns the local baby, wires player1Input and starts the clocks. The
	/// screen fades 5 s later, and isDad becomes false only then.
	/// </summary>
	[PunRPC]
	public virtual System.Collections.IEnumerator PlayerSpawnBaby (  )
	{
		gameStarted = true;
		aud.clip = babySong;
		aud.Play (  );
		menuObj.SendMessage ( "CloseMenu" );
		GameObject newPlayer = PhotonNetwork.Instantiate ( "babyObj" , babySpawnPos.position , babySpawnPos.rotation , 0 );
		playerObj = newPlayer;
		player1Input.myPlayer = newPlayer.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player1Input.babyItem = newPlayer.GetComponent<ItemTargeting>(  );
		player1Input.babyAnim = newPlayer.transform.GetChild ( 1 ).GetComponent<BabyAnimator>(  );
		player1Input.igmh = newPlayer.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		player1Input.deathCam = newPlayer.transform.GetChild ( 2 ).GetComponent<DeathCam>(  );
		newPlayer.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
		gameStateController.SendMessage ( "StartClocks" );
		Debug.LogError ( "Clocks Started" );
		Debug.LogError ( ( "IsMasterClient?: " + PhotonNetwork.isMasterClient ) );
		yield return new WaitForSeconds ( 5f );
		fader.SendMessage ( "Fade" );
		isDad = false;
	}

	/// <summary>
	/// Spawns the local dad and fades at once. It also asks the item spawner to spawn, so item
	/// spawning runs on whichever client plays dad.
	/// </summary>
	[PunRPC]
	public virtual void  PlayerSpawnDad (  )
	{
		gameStarted = true;
		aud.clip = daddySong;
		aud.Play (  );
		menuObj.SendMessage ( "CloseMenu" );
		GameObject newPlayer = PhotonNetwork.Instantiate ( "dadObj" , dadSpawnPos.position , dadSpawnPos.rotation , 0 );
		playerObj = newPlayer;
		player1Input.myPlayer = newPlayer.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player1Input.dadItem = newPlayer.GetComponent<DadItemTargeting>(  );
		player1Input.dadCrouch = newPlayer.GetComponent<Crouch>(  );
		player1Input.dadAnim = newPlayer.transform.GetChild ( 1 ).GetComponent<DadAnimator>(  );
		player1Input.igmh = newPlayer.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		newPlayer.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
		itemSpawner.SendMessage ( "NetworkSpawnObjects" );
		fader.SendMessage ( "Fade" );
		gameStateController.SendMessage ( "StartClocks" );
		Debug.LogError ( "Clocks Started" );
		Debug.LogError ( ( "IsMasterClient?: " + PhotonNetwork.isMasterClient ) );
		isDad = true;
		return;
	}

	/// <summary>
	/// Each client spawns at a random Dadlympics point, so two players can share a point. The new
	/// object broadcasts lobbyName to all clients through its own PhotonView.
	/// </summary>
	[PunRPC]
	public virtual void  PlayerSpawnDadlympian (  )
	{
		isDad = true;
		gameStarted = true;
		aud.clip = dadlympicSong;
		aud.Play (  );
		menuObj.SendMessage ( "CloseMenu" );
		int i = UnityEngine.Random.Range(0, DadlympicsSpawnPoints.Length);
		GameObject newPlayer = PhotonNetwork.Instantiate ( "dadObj" , DadlympicsSpawnPoints[i].position , DadlympicsSpawnPoints[i].rotation , 0 );
		newPlayer.GetComponent<PhotonView>(  ).RPC ( "SetName" , PhotonTargets.All , lobbyName );
		playerObj = newPlayer;
		player1Input.myPlayer = newPlayer.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player1Input.dadItem = newPlayer.GetComponent<DadItemTargeting>(  );
		player1Input.dadCrouch = newPlayer.GetComponent<Crouch>(  );
		player1Input.dadAnim = newPlayer.transform.GetChild ( 1 ).GetComponent<DadAnimator>(  );
		player1Input.igmh = newPlayer.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		newPlayer.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
		fader.SendMessage ( "Fade" );
		// Only the master sets element 3 of chanceOfSpawnMid to 100 and spawns the items and
		// sponges, so they are created once.
		if ( PhotonNetwork.isMasterClient )
		{
			itemSpawner.GetComponent<ItemSpawner>(  ).chanceOfSpawnMid[3] = 100;
			itemSpawner.SendMessage ( "NetworkSpawnObjects" );
			spongeSpawner.SendMessage ( "NetworkSpawnObjects" );
		}
		gameStateController.SendMessage ( "StartClocks" );
		Debug.LogError ( "Clocks Started" );
		Debug.LogError ( ( "IsMasterClient?: " + PhotonNetwork.isMasterClient ) );
		isDad = true;
		// Needs an active object named "AllScores" in the scene.
		GameObject.Find ( "AllScores" ).SendMessage ( "UpdateScoreBoard" );
	}

	/// <summary>
	/// RPC coroutine that activates the Hungry Games objects and spawns the local baby at a slot
	/// chosen from its Photon player ID.
	/// </summary>
	[PunRPC]
	public virtual System.Collections.IEnumerator PlayerSpawnHungryBaby (  )
	{
		gameStarted = true;
		hungryGamesObj.SetActive ( true );
		aud.clip = hgSong;
		aud.Play (  );
		menuObj.SendMessage ( "CloseMenu" );
		// Photon player IDs start at 1, so the index is (ID - 1) modulo the slot count. With 6
		// slots, ID 1 takes slot 0 and ID 8 takes slot 1.
		GameObject newPlayer = PhotonNetwork.Instantiate ( "babyObj" , hungryGamesSpawnPos[( ( PhotonNetwork.player.ID - 1 ) % hungryGamesSpawnPos.Length )].position , hungryGamesSpawnPos[( ( PhotonNetwork.player.ID - 1 ) % hungryGamesSpawnPos.Length )].rotation , 0 );
		playerObj = newPlayer;
		player1Input.myPlayer = newPlayer.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  );
		player1Input.babyItem = newPlayer.GetComponent<ItemTargeting>(  );
		player1Input.babyAnim = newPlayer.transform.GetChild ( 1 ).GetComponent<BabyAnimator>(  );
		player1Input.igmh = newPlayer.transform.GetChild ( 0 ).GetComponent<InGameMenuHelper>(  );
		player1Input.deathCam = newPlayer.transform.GetChild ( 2 ).GetComponent<DeathCam>(  );
		newPlayer.transform.GetChild ( 0 ).GetComponent<AudioListener>(  ).enabled = true;
		Debug.LogError ( "Clocks Started" );
		Debug.LogError ( ( "IsMasterClient?: " + PhotonNetwork.isMasterClient ) );
		// Turning is enabled, and the countdown starts before the fade 0.05 s later.
		newPlayer.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(  ).allowTurning = true;
		hgCountdown.SendMessage ( "Countdown" );
		yield return new WaitForSeconds ( 0.05f );
		fader.SendMessage ( "Fade" );
		isDad = false;
	}

	/// <summary>
	/// Each client picks its spawn from its own isDad value.
	/// </summary>
	[PunRPC]
	public virtual void  RespawnLotsOfPlayers (  )
	{
		if ( isDad )
		{
			PlayerSpawnDad (  );
		}
		else
			StartCoroutine ( PlayerSpawnBaby (  ) );
		return;
	}

	[PunRPC]
	public virtual void  RespawnHungryPlayers (  )
	{
		StartCoroutine ( PlayerSpawnHungryBaby (  ) );
		return;
	}

	[PunRPC]
	public virtual void  RespawnDadlympians (  )
	{
		PlayerSpawnDadlympian (  );
		return;
	}

	/// <summary>
	/// The master spawns its own role locally and sends the opposite role to the others.
	/// OthersBuffered keeps that RPC in the room buffer, so it is also delivered to clients that
	/// arrive later.
	/// </summary>
	public virtual void  RespawnPlayers (  )
	{
		if ( PhotonNetwork.isMasterClient )
		{
			if ( isDad )
			{
				netView.RPC ( "PlayerSpawnBaby" , PhotonTargets.OthersBuffered );
				PlayerSpawnDad (  );
			}
			else
			{
				netView.RPC ( "PlayerSpawnDad" , PhotonTargets.OthersBuffered );
				StartCoroutine ( PlayerSpawnBaby (  ) );
			}
		}
		return;
	}

	/// <summary>
	/// Master only. In mode 0, a second player makes the room full, so it is closed and hidden and
	/// the rematch flow starts on all clients. In the other modes, only the new player is told
	/// which mode it joined.
	/// </summary>
	public virtual void  OnPhotonPlayerConnected ( PhotonPlayer player )
	{
		if ( PhotonNetwork.isMasterClient )
		{
			if ( curGameMode == 0 )
			{
				PhotonNetwork.room.open = false;
				PhotonNetwork.room.visible = false;
				netView.RPC ( "Rematch" , PhotonTargets.All );
			}
			if ( curGameMode == 1 )
			{
				netView.RPC ( "PlayerJoinedFamilyGathering" , player );
			}
			if ( curGameMode == 2 )
			{
					netView.RPC ( "PlayerJoinedHungryGames" , player );
			}
			if ( curGameMode == 3 )
			{
				netView.RPC ( "PlayerJoinedDadlympics" , player );
			}
		}
		return;
	}

	/// <summary>
	/// Runs on the master. It adds the reported name and player to the list for the current mode.
	/// </summary>
	[PunRPC]
	public virtual void  SpawnPlayerInLobby ( string input , PhotonPlayer input2 )
	{
		if ( curGameMode == 1 )
		{
			lobbyList.AddBaby ( input , input2 );
		}
		if ( curGameMode == 2 )
		{
			lobbyList2.AddBaby ( input , input2 );
		}
		if ( curGameMode == 3 )
		{
			lobbyList3.AddDaddy ( input , input2 );
		}
		return;
	}

	/// <summary>
	/// Runs on the joining client. It adopts mode 1 so its later RPC handling matches the master's,
	/// switches the menu page and reports its name back to the master.
	/// </summary>
	[PunRPC]
	public virtual void  PlayerJoinedFamilyGathering (  )
	{
		curGameMode = 1;
		gameStarted = true;
		menuObj.SendMessage ( "ChangeToMenu" , 15 );
		netView.RPC ( "SpawnPlayerInLobby" , PhotonTargets.MasterClient , lobbyName , PhotonNetwork.player );
		return;
	}

	/// <summary>
	/// Same as PlayerJoinedFamilyGathering, for mode 2.
	/// </summary>
	[PunRPC]
	public virtual void  PlayerJoinedHungryGames (  )
	{
		curGameMode = 2;
		gameStarted = true;
		menuObj.SendMessage ( "ChangeToMenu" , 17 );
		netView.RPC ( "SpawnPlayerInLobby" , PhotonTargets.MasterClient , lobbyName , PhotonNetwork.player );
		return;
	}

	/// <summary>
	/// Same as PlayerJoinedFamilyGathering, for mode 3.
	/// </summary>
	[PunRPC]
	public virtual void  PlayerJoinedDadlympics (  )
	{
		curGameMode = 3;
		gameStarted = true;
		menuObj.SendMessage ( "ChangeToMenu" , 18 );
		netView.RPC ( "SpawnPlayerInLobby" , PhotonTargets.MasterClient , lobbyName , PhotonNetwork.player );
		return;
	}

	public virtual System.Collections.IEnumerator OnPhotonPlayerDisconnected ( PhotonPlayer player )
	{
		// In mode 0 the remaining player wins. Each player camera found by name is stopped and its
		// network movement is turned off, both on the camera and on its parent. The menu page
		// shown depends on the local role.
		if ( PhotonNetwork.isMasterClient && curGameMode == 0 )
		{
			GameObject bCam = GameObject.Find ( "BabyCam" );
			GameObject dCam = GameObject.Find ( "DadCam" );
			gameStateController.SendMessage ( "DisableInGameUI" );
			if ( bCam )
			{
				bCam.SendMessage ( "TurnOffPlayer" );
				bCam.GetComponent<NetworkMovement>(  ).enabled = false;
				bCam.transform.parent.GetComponent<NetworkMovement>(  ).enabled = false;
				bCam.SendMessage ( "ActivateWinCam" );
				if ( ! isDad )
				{
					inGameMenu.SendMessage ( "ChangeToMenu" , 3 );
				}
			}
			if ( dCam )
			{
				dCam.SendMessage ( "TurnOffPlayer" );
				dCam.GetComponent<NetworkMovement>(  ).enabled = false;
				dCam.transform.parent.GetComponent<NetworkMovement>(  ).enabled = false;
				dCam.SendMessage ( "ActivateWinCam" );
				if ( isDad )
				{
					inGameMenu.SendMessage ( "ChangeToMenu" , 4 );
				}
			}
			// If neither camera exists yet, it waits 3 s and starts SomeoneDisconnected, which
			// repeats the camera search without disabling the UI.
			if ( ! bCam && ! dCam )
			{
				yield return new WaitForSeconds ( 3f );
				StartCoroutine ( "SomeoneDisconnected" );
			}
		}
		else if ( PhotonNetwork.isMasterClient && curGameMode > 0 )
		{
			// playerList includes the master itself, so more than one entry means other players
			// remain.
			if ( PhotonNetwork.playerList.Length > 1 )
			{
				chatBox.GetComponent<PhotonView>(  ).RPC ( "SendRPCChat" , PhotonTargets.All , new object[]{ "Server", "A player has quit the game" } );
			}
			else
				chatBox.GetComponent<PhotonView>(  ).RPC ( "SendRPCChat" , PhotonTargets.All , new object[]{ "Server", "All players have quit the game" } );
		}
	}

	/// <summary>
	/// Same camera shutdown as OnPhotonPlayerDisconnected, master only, without disabling the
	/// in-game UI.
	/// </summary>
	public virtual void  SomeoneDisconnected (  )
	{
		if ( PhotonNetwork.isMasterClient )
		{
			GameObject bCam = GameObject.Find ( "BabyCam" );
			GameObject dCam = GameObject.Find ( "DadCam" );
			if ( bCam )
			{
				bCam.SendMessage ( "TurnOffPlayer" );
				bCam.GetComponent<NetworkMovement>(  ).enabled = false;
				bCam.transform.parent.GetComponent<NetworkMovement>(  ).enabled = false;
				bCam.SendMessage ( "ActivateWinCam" );
				if ( ! isDad )
				{
					inGameMenu.SendMessage ( "ChangeToMenu" , 3 );
				}
			}
			if ( dCam )
			{
				dCam.SendMessage ( "TurnOffPlayer" );
				dCam.GetComponent<NetworkMovement>(  ).enabled = false;
				dCam.transform.parent.GetComponent<NetworkMovement>(  ).enabled = false;
				dCam.SendMessage ( "ActivateWinCam" );
				if ( isDad )
				{
					inGameMenu.SendMessage ( "ChangeToMenu" , 4 );
				}
			}
		}
		return;
	}

	/// <summary>
	/// Closes the room and hides it from lobby lists so that no one else joins. It then starts the
	/// same rematch and ready-count flow used by mode 0.
	/// </summary>
	public virtual void  StartMatch_FG (  )
	{
		PhotonNetwork.room.open = false;
		PhotonNetwork.room.visible = false;
		netView.RPC ( "Rematch" , PhotonTargets.All );
		return;
	}

	public virtual void  GenerateGameName (  )
	{
		// Random.Range(int, int) excludes its upper bound, so values run from 0 to 99999998. The
		// value is always 8 digits, zero-padded: 42 becomes "00000042". gameName is not changed.
		gameNum = UnityEngine.Random.Range(0, 99999999).ToString ( "00000000" );
		return;
	}

	public virtual void  DisconnectGame (  )
	{
		PhotonNetwork.LeaveRoom (  );
		return;
	}

	public virtual void  ToggleSearching (  )
	{
		searching = ! searching;
		return;
	}

	/// <summary>
	/// Asks the Hungry Games spawner to spawn weapons, traps, pickups and the start objects, in
	/// that order.
	/// </summary>
	public virtual void  SpawnHGObjects (  )
	{
		hgItemSpawner.SendMessage ( "NetworkSpawnWeapons" );
		hgItemSpawner.SendMessage ( "NetworkSpawnTraps" );
		hgItemSpawner.SendMessage ( "NetworkSpawnPickups" );
		hgItemSpawner.SendMessage ( "NetworkSpawnBegin" );
		return;
	}

	/// <summary>
	/// Defaults for the serialized fields. Values saved in the scene or prefab replace them when
	/// Unity deserializes the component.
	/// </summary>
	public PhotonNetworkManager (  )
	{
		typeMName = "WhosYourDaddyP000001923948981273840";
		typePName = "WhosYourDaddyM00000192394898127384";
		gameName = "TestRoom1";
		allowSpectate = true;
		maxPlayer = 4;
	}

	public string typeMName;

	public string typePName;

	public string gameName;

	/// <summary>
	/// 8-digit suffix from GenerateGameName, appended to gameName in every room name.
	/// </summary>
	public string gameNum;

	public	GameObject	dadObj;

	public	GameObject	babyObj;

	public	Transform	dadSpawnPos;

	public	Transform	babySpawnPos;

	public	Transform[]	hungryGamesSpawnPos;

	public	GameObject	hungryGamesObj;

	public bool allowSpectate;

	public	GameObject	menuObj;

	public	GameObject	hgItemSpawner;

	public	GameObject	gameStateController;

	public	GameObject	inGameMenu;

	public	GameObject	itemSpawner;

	public	GameObject	gameJoiner;

	public	GameObject	listObj;

	public	UnityEngine.UI.Text	activeGamesText;

	public	PhotonView	netView;

	/// <summary>
	/// Ready count for the current rematch, increased by RematchAdd and reset to 0 once it reaches
	/// the room's player count.
	/// </summary>
	public int rmCount;

	/// <summary>
	/// Local role. It chooses the spawn in RespawnPlayers and RespawnLotsOfPlayers, and whether
	/// OnJoinedLobby creates a room or searches for one.
	/// </summary>
	public bool isDad;

	public	GameObject	rematcher;

	public	RectTransform	scrollSize;

	public	GameObject	fader;

	/// <summary>
	/// Passed to ConnectUsingSettings.
	/// </summary>
	public string version;

	public bool devCommands;

	public string curLobby;

	public string privatePass;

	public string privateJoinPass;

	/// <summary>
	/// Full listed private room name, including its 12-character digest suffix.
	/// </summary>
	public string joinGameName;

	public	GameObject	joinGameButton;

	/// <summary>
	/// Prefix filter for the private list. An empty string shows every room with space.
	/// </summary>
	public string searchInput;

	public	GameObject	joinErrorObj;

	public bool gameStarted;

	public	ActionInput	player1Input;

	public	ActionInput	player2Input;

	public	GameObject	player1UI;

	public	GameObject	player2UI;

	public	GameObject	player1fader;

	public	GameObject	player2fader;

	public	GameObject[]	inGameObjsToHide;

	public	SplitOptionsController	splitMenu;

	public	SplitOptionsController	splitMenu2;

	public bool alternateCharacters;

	/// <summary>
	/// Last room list from Photon. It is null until the first update, and both list views then show
	/// nothing.
	/// </summary>
	private RoomInfo[] roomsList;

	private bool searching;

	public string lobbyName;

	/// <summary>
	/// 0 is the two-player match and 1 to 3 select the modes handled in OnJoinedRoom, RematchAdd
	/// and OnPhotonPlayerConnected. Both mode carousels share it.
	/// </summary>
	public int curGameMode;

	public	GameObject[]	gameModes;

	public	UnityEngine.UI.Text	gameModeText;

	public	GameObject[]	priGameModes;

	public	UnityEngine.UI.Text	priGameModeText;

	public string[] dadNames;

	public	GameObject	playerObj;

	/// <summary>
	/// Room capacity for the mode rooms, kept within 2..8 by the player count buttons.
	/// </summary>
	public int maxPlayer;

	public	UnityEngine.UI.Text	maxPlayerText;

	public	UnityEngine.UI.Text	maxPlayerText2;

	/// <summary>
	/// Lobby lists for modes 1, 2 and 3 respectively. Modes 1 and 2 add entries with AddBaby, mode
	/// 3 with AddDaddy.
	/// </summary>
	public	PlayerNames	lobbyList;

	public	PlayerNames	lobbyList2;

	public	PlayerNames	lobbyList3;

	public	GameObject	chatBox;

	public	UnityEngine.UI.InputField	lobbyInputField;

	public	AudioSource	aud;

	public	AudioClip	daddySong;

	public	AudioClip	babySong;

	public	AudioClip	hgSong;

	public	AudioClip	dadlympicSong;

	public	GameObject	hgCountdown;

	/// <summary>
	/// Spawn points for PlayerSpawnDadlympian, picked at random. The array must not be empty.
	/// </summary>
	public	Transform[]	DadlympicsSpawnPoints;

	public	GameObject	spongeSpawner;
}
