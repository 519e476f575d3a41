// Stand-in for UnityEngine: only the types that the plug-in reads.
namespace UnityEngine
{
    public class MonoBehaviour { }

    public class Transform
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
    }

    public record struct Vector3(float x, float y, float z);

    public struct Quaternion { }
}
