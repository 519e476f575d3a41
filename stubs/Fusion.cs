// Stand-in for Photon Fusion: the session runs in this process and nothing is sent over a network.
using System.Collections.Generic;
using UnityEngine;

namespace Fusion
{
    public struct StartGameArgs
    {
        public int? PlayerCount { get; set; }
    }

    public class NetworkObject
    {
        public Transform transform { get; } = new Transform();
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkRunner Runner { get; set; }
    }

    public class NetworkRunner
    {
        // The player count that the session started with.
        public int? PlayerCount { get; private set; }
        public List<NetworkObject> Spawned { get; } = [];

        public void StartGame(StartGameArgs args) => PlayerCount = args.PlayerCount;

        public void Spawn(NetworkObject prefab, Vector3 position, Quaternion rotation) =>
            Spawned.Add(new NetworkObject { transform = { position = position, rotation = rotation } });
    }
}
