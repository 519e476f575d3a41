// Does the host's part: loads the plug-in as BepInEx does, then starts a session and a lobby and spawns the players.
using System;
using System.Reflection;
using CrimeSimMaxPlayers;
using Fusion;
using Steamworks;
using UnityEngine;

int roomSize = int.Parse(args[0]), spawnCount = int.Parse(args[1]);
typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);

NetworkRunner runner = new NetworkRunner();
runner.StartGame(new StartGameArgs { PlayerCount = roomSize });
SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, roomSize);
Console.WriteLine($"Session players: {runner.PlayerCount}, lobby members: {SteamMatchmaking.LobbyMemberLimit}");

Lobby lobby = new Lobby { Runner = runner, lobbyPlayer = new NetworkObject() };
for (int i = 0; i < spawnCount; i++)
    lobby.playerSpawns.Add(new Transform { position = new Vector3(i * 10, 0, 0) });
while (lobby.spawnedPlayers < runner.PlayerCount)
{
    lobby.SpawnPlayer();
    Console.WriteLine($"Player {lobby.spawnedPlayers} at {runner.Spawned[^1].transform.position}");
}
