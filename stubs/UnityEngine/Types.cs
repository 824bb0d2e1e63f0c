// Stand-in for Unity's value types, assets and the components the scripts switch: Rect, Vector2,
// Vector3, Quaternion, Mathf, Texture, Texture2D, Material, AudioClip, Renderer, Collider, AudioSource
// and Camera. There is no renderer or speaker: sounds are printed as the device would play them.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

        public override string ToString() => $"({x:0}, {y:0}, {width:0}, {height:0})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x; this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    /// Keeps the Euler angles it is given.
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; set; }
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
        }
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        Material[] slots = { null };

        public bool enabled { get; set; } = true;
        /// <summary>
        /// material is the same slot as sharedMaterial here; Unity copies the material for this
        /// renderer on first use.
        /// </summary>
        public Material material { get => slots[0]; set => slots[0] = value; }
        public Material sharedMaterial { get => slots[0]; set => slots[0] = value; }
        public Material[] materials { get => (Material[])slots.Clone(); set => slots = (Material[])value.Clone(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }

        internal override Component Clone()
        {
            var r = (Renderer)base.Clone();
            r.slots = (Material[])slots.Clone();
            return r;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Stays true until Stop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Player.Device("plays " + clip?.name);
        }

        public void Stop()
        {
            if (isPlaying) Player.Device("stops " + clip?.name);
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Player.Device("plays " + clip?.name);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera on an active object, unlike Unity, which takes the one tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Player.objects.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }
}
