// Stand-in for the game's own Lobby, whose SpawnPlayer the plug-in patches.
using System.Collections.Generic;
using Fusion;
using UnityEngine;

public class Lobby : NetworkBehaviour
{
    public List<Transform> playerSpawns = [];
    public int spawnedPlayers;
    public NetworkObject lobbyPlayer;

    // The game's spawn: player N at spawn point N, which fails past the last spawn point.
    public void SpawnPlayer()
    {
        Transform spawn = playerSpawns[spawnedPlayers];
        Runner.Spawn(lobbyPlayer, spawn.position, spawn.rotation);
        spawnedPlayers++;
    }
}
