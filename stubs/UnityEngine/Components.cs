// Stand-in for the Unity engine: the built-in components the scripts use. Nothing is drawn, no
// sound plays and there is no physics: the host delivers contacts itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Color color;
        public Vector2 mainTextureOffset;

        /// <summary>The stand-in's material has a single colour.</summary>
        public void SetColor(string name, Color value) => color = value;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state last played; Unity keeps it hidden, the host prints it.</summary>
        public string state;

        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var value) ? (int)value : 0;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
    }

    public record struct AnimatorStateInfo(string state)
    {
        public bool IsName(string name) => state == name;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component
    {
        /// <summary>The scene's first camera.</summary>
        public static Camera main => Host.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Collider : Component { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>Moves by the motion, stopping at the floor plane y = 0. isGrounded says the move
        /// went down onto the floor: a move along it, or none, touches nothing.</summary>
        public void Move(Vector3 motion)
        {
            var position = transform.position + motion;
            isGrounded = motion.y < 0 && position.y <= 0;
            if (isGrounded) position.y = 0;
            transform.position = position;
        }
    }

    public record Collision(GameObject gameObject, ContactPoint[] contacts);

    public record struct ContactPoint(Vector3 point);

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Mesh
    {
        Vector3[] stored = new Vector3[0];

        /// <summary>A copy each way, as Unity hands them.</summary>
        public Vector3[] vertices
        {
            get => (Vector3[])stored.Clone();
            set => stored = (Vector3[])value.Clone();
        }

        /// <summary>Nothing is drawn, so there are no normals to keep.</summary>
        public void RecalculateNormals() { }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public float fontSize = 36;
    }
}

namespace Unity.Cinemachine
{
    // Nothing here calls the camera package; this keeps its namespace.
    internal class Package { }
}
