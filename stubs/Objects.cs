// Plain stand-in for Unity's objects, components and static services: only what the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject can be copied here: for a component, original as GameObject is null
        /// and Copy throws, while Unity copies the component's whole object.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var copy = Copy(original as GameObject, parent);
            copy.name += "(Clone)";
            Engine.Wake(copy);
            return copy as T;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.activeSelf = original.activeSelf;
            var t = copy.transform;
            t.SetParent(parent);
            t.localPosition = original.transform.localPosition;
            t.localRotation = original.transform.localRotation;
            t.localScale = original.transform.localScale;
            foreach (var c in original.components.Skip(1))
            {
                // Fields are copied one for one, so references to other objects still point at the
                // original's, unlike Unity, which remaps references within the copied hierarchy.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, t);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Like Unity's physics, a body that is switched off loses its velocity.
            if (!value && GetComponent<Rigidbody>() is Rigidbody body)
                body.velocity = Vector3.zero;
            Engine.Wake(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            // Parent scale is ignored, unlike Unity, where a scaled parent also scales its
            // children's offsets.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                localRotation *= Quaternion.Euler(eulers);
            else
                rotation = Quaternion.Euler(eulers) * rotation;
        }
    }

    public class Camera : Component
    {
        public static Camera main;
        /// <summary>
        /// Each new camera becomes main, whereas Unity's Camera.main is the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public Camera() => main = this;
        static float HalfHeight => MathF.Tan(MathF.PI / 6);
        static float Aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * new Vector3(
            (p.x / Screen.width * 2 - 1) * p.z * HalfHeight * Aspect, (p.y / Screen.height * 2 - 1) * p.z * HalfHeight, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * HalfHeight * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * HalfHeight) + 1) * Screen.height / 2, l.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            // Every collider acts as a sphere of its radius around its object's position, whatever
            // shape Unity would give it.
            foreach (var c in Engine.All<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var toCentre = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float miss = (toCentre - ray.direction * along).magnitude;
                float distance = along - MathF.Sqrt(Math.Max(0, c.radius * c.radius - miss * miss));
                if (miss <= c.radius && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Mode and mass are ignored and the force is added straight to velocity, which matches
        /// Unity's Impulse only at the default mass of 1.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name) => this.name = name;
        public Material(Material source) : this(source.name)
        {
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.GetValueOrDefault(property);
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownCopy;
        public Material sharedMaterial => shared;
        public Material material
        {
            get
            {
                if (!ownCopy && shared != null)
                    shared = new Material(shared);
                ownCopy = true;
                return shared;
            }
            set { shared = value; ownCopy = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool GetMouseButtonUp(int button) => Engine.mouseUp;
        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int min, int max) => source.Next(min, max);
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
        /// <summary>
        /// Three uniform Euler angles don't spread rotations evenly, unlike Unity's
        /// Random.rotation, which does.
        /// </summary>
        public static Quaternion rotation => Quaternion.Euler(new Vector3(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}
