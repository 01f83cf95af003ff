// Stand-in for Unity's UnityEngine.Vector4 (engine not available here): 4D vector math.
namespace UnityEngine
{
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }
        public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }

        public static bool operator ==(Vector4 a, Vector4 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }
    }
}
