/*
 * Awake binds a player limit setting (default 16, restricted to 2–250), keeps the plugin logger
 * and applies the Harmony patches. The StartGame and CreateLobby prefixes read that shared static
 * value and raise a requested capacity that is positive but below it, before the game's code runs.
 * The SpawnPlayer prefix takes over lobby spawning and picks spawn points by the running spawned
 * count. The prefixes use MaxPlayers and Log without null checks, so Awake must run before any
 * patched method is called.
 */
using System.Collections.Generic;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using Fusion;
using HarmonyLib;
using Steamworks;
using UnityEngine;

namespace CrimeSimMaxPlayers
{
    [BepInPlugin(Guid, Name, Version)]
    public class Plugin : BaseUnityPlugin
    {
        public const string Guid    = "com.crimesim.maxplayers";
        public const string Name    = "Crime Simulator Max Players";
        public const string Version = "1.0.0";

        public static ConfigEntry<int> MaxPlayers;
        public static ManualLogSource  Log;

        private void Awake()
        {
            MaxPlayers = Config.Bind(
                "General", "MaxPlayers", 16,
                new ConfigDescription(
                    "联机房间人数上限（默认 16，可改后重启游戏生效）",
                    new AcceptableValueRange<int>(2, 250)
                )
            );

            Log = Logger;
            // PatchAll with no argument applies the patch classes in this assembly. It comes after
            // MaxPlayers and Log are assigned because the prefixes read both.
            new Harmony(Guid).PatchAll();

            Log.LogInfo($"{Name} 已加载，当前人数上限: {MaxPlayers.Value}");
        }
    }

    // ================================================================
    // 补丁 1：Fusion Runner.StartGame —— 修正房间容量
    //
    // 当 PlayerCount 已设置且大于 0 但低于配置上限时，把它抬高到配置上限。
    // ================================================================
    [HarmonyPatch(typeof(NetworkRunner), "StartGame")]
    public static class StartGamePatch
    {
        private static void Prefix(ref StartGameArgs args)
        {
            int max = Plugin.MaxPlayers.Value;
            // With max 16, a PlayerCount of 4 becomes 16, while 20, 0 or an unset value is left
            // unchanged.
            if (args.PlayerCount.HasValue && args.PlayerCount.Value > 0 && args.PlayerCount.Value < max)
            {
                Plugin.Log.LogInfo($"[Fusion] PlayerCount {args.PlayerCount.Value} -> {max}");
                args.PlayerCount = max;
            }
        }
    }

    // ================================================================
    // 补丁 2：Steam 大厅容量
    //
    // 创建大厅时，若 maxMembers 大于 0 但低于配置上限，把它抬高到配置上限。
    // ================================================================
    [HarmonyPatch(typeof(SteamMatchmaking), "CreateLobby")]
    public static class CreateLobbyPatch
    {
        /// <summary>
        /// Harmony binds this ref parameter by name, so it must match CreateLobby's parameter name
        /// for the new size to reach the game's method.
        /// </summary>
        private static void Prefix(ref int cMaxMembers)
        {
            int max = Plugin.MaxPlayers.Value;
            if (cMaxMembers > 0 && cMaxMembers < max)
            {
                Plugin.Log.LogInfo($"[Steam] Lobby maxMembers {cMaxMembers} -> {max}");
                cMaxMembers = max;
            }
        }
    }

    // ================================================================
    // 补丁 3：Lobby.SpawnPlayer —— 玩家数超过出生点数量时循环复用
    //
    // 用 spawnedPlayers % playerSpawns.Count 选择出生点，
    // 让超额玩家在已有出生点复用坐标。
    // ================================================================
    [HarmonyPatch(typeof(Lobby), "SpawnPlayer")]
    public static class SpawnPlayerPatch
    {
        private static bool Prefix(Lobby __instance)
        {
            List<Transform> spawns = __instance.playerSpawns;
            if (spawns == null || spawns.Count == 0)
            {
                Plugin.Log.LogWarning("[Lobby] playerSpawns 为空，回退到原方法");
                return true;  // 交给原方法处理
            }

            // With 3 spawn points and spawnedPlayers 7, idx is 7 % 3 = 1, so the eighth player
            // reuses the second point.
            int idx = __instance.spawnedPlayers % spawns.Count;
            // C# % keeps the dividend's sign, so a negative count gives a negative remainder. For
            // example, -1 % 3 = -1, which becomes 2 here.
            if (idx < 0) idx += spawns.Count;

            Transform spawn = spawns[idx];
            __instance.Runner.Spawn(
                __instance.lobbyPlayer,
                spawn.position,
                spawn.rotation
            );

            Plugin.Log.LogInfo(
                $"[Lobby] 玩家在出生点索引 {idx} 生成（原始序号 {__instance.spawnedPlayers}）"
            );
            // Skips the game's method so the player is not spawned twice; spawnedPlayers is
            // advanced here in its place.
            __instance.spawnedPlayers++;
            return false;     // 跳过原方法
        }
    }
}
