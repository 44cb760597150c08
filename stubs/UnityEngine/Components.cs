// Stand-in for UnityEngine's built-in components and assets: Camera, 2D physics data (no simulation),
// audio (records played clips), Animator (stores bools), renderers, meshes and materials (no rendering).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled Camera on an active object.
        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        // Orthographic only: viewport (0..1) to world; z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // Only position, orthographicSize and aspect are used here. The camera's rotation is
            // ignored and z is added along world z. Unity's ViewportToWorldPoint follows the
            // camera's orientation and its perspective setting.
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;
        public float mass = 1f;

        // Impulse changes velocity by force/mass; Force by force/mass over this frame's deltaTime.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
    }

    public class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public readonly List<AudioClip> PlayedClips = new List<AudioClip>();
        /// <summary>
        /// The clip is only recorded. volumeScale is ignored and nothing sounds, unlike Unity,
        /// which plays the clip scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => PlayedClips.Add(clip);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        bool instanced;
        // Like Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced && !(sharedMaterial is null)) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                instanced = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Reading mesh returns the shared mesh itself. Unity instead gives the filter its own copy
        /// on first read, so here changes made through mesh reach the shared Mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }
}
