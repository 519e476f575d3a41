/*
 * Loads the plug-in once with a player limit of 40, then checks its effect on the stubbed calls.
 * Session player counts and lobby limits above zero but below 40 are raised to it. Spawns past the
 * last spawn point wrap around, and with no spawn points the original call still fails.
 */
using System;
using System.IO;
using System.Reflection;
using CrimeSimMaxPlayers;
using Fusion;
using Steamworks;
using UnityEngine;
using Xunit;

public class PluginTests
{
    // Loads the plug-in once, as BepInEx does, with a limit of 40 in its config file.
    static PluginTests()
    {
        // The config file must be written before Awake runs, because the plug-in reads its limit
        // when it binds the setting.
        Directory.CreateDirectory("BepInEx/config");
        File.WriteAllText($"BepInEx/config/{Plugin.Guid}.cfg", "[General]\nMaxPlayers = 40\n");
        typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);
    }

    [Fact]
    public void LimitIsReadFromTheConfigFile() => Assert.Equal(40, Plugin.MaxPlayers.Value);

    /// <summary>
    /// A count of 4 is raised to 40, while null, zero and a count already at 40 stay as asked.
    /// </summary>
    [Theory]
    [InlineData(4, 40)]
    [InlineData(null, null)]
    [InlineData(0, 0)]
    [InlineData(40, 40)]
    public void StartGameRaisesAPositiveCountBelowTheLimit(int? asked, int? started)
    {
        NetworkRunner runner = new NetworkRunner();
        runner.StartGame(new StartGameArgs { PlayerCount = asked });
        Assert.Equal(started, runner.PlayerCount);
    }

    [Theory]
    [InlineData(4, 40)]
    [InlineData(0, 0)]
    [InlineData(40, 40)]
    public void CreateLobbyRaisesAPositiveLimitBelowTheLimit(int asked, int created)
    {
        SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, asked);
        Assert.Equal(created, SteamMatchmaking.LobbyMemberLimit);
    }

    /// <summary>
    /// With three spawn points the index wraps into 0 to 2: 4 gives 1 and -1 gives 2, and the
    /// counter still rises by one.
    /// </summary>
    [Theory]
    [InlineData(4, 1)]
    [InlineData(-1, 2)]
    public void SpawnPlayerWrapsAroundTheSpawnPoints(int spawnedPlayers, int spawnIndex)
    {
        Lobby lobby = new Lobby { Runner = new NetworkRunner(), spawnedPlayers = spawnedPlayers };
        for (int i = 0; i < 3; i++)
            lobby.playerSpawns.Add(new Transform { position = new Vector3(i, 0, 0) });
        lobby.SpawnPlayer();
        Assert.Equal(new Vector3(spawnIndex, 0, 0), Assert.Single(lobby.Runner.Spawned).transform.position);
        Assert.Equal(spawnedPlayers + 1, lobby.spawnedPlayers);
    }

    /// <summary>
    /// An empty spawn list makes the original method's list lookup throw.
    /// </summary>
    [Fact]
    public void NoSpawnPointsLeaveItToTheGamesMethod() =>
        Assert.Throws<ArgumentOutOfRangeException>(new Lobby().SpawnPlayer);
}
