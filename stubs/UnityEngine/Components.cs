// Stand-in for the Unity engine (not the engine): renderers, animator, audio, camera and particles. Nothing is
// drawn, animated or heard: each keeps what it is told so that a run can read it back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set => enabledValue = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite spriteValue;
        [SerializeField] private Vector2 sizeValue = Vector2.one;

        public Sprite sprite
        {
            get => spriteValue;
            set => spriteValue = value;
        }

        public Vector2 size
        {
            get => sizeValue;
            set => sizeValue = value;
        }

        /// <summary>
        /// Bounds here are the size field scaled by lossyScale and centred on the position,
        /// ignoring the sprite and any rotation; Unity takes a simple-mode sprite renderer's bounds
        /// from the sprite itself and accounts for rotation.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector2.Scale(size, Collider2D.Abs(transform.lossyScale)));
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController controller;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set => controller = value;
        }

        /// <summary>
        /// A trigger here stays true until it is set again, and no state ever runs; in Unity a
        /// transition that consumes a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) && value is float f ? f : 0f;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object value) && value is int i ? i : 0;
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> PlayedAtPoint = new List<AudioClip>();
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            Played.Add(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayedAtPoint.Add(clip);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float orthographicSizeValue = 5f;

        public float orthographicSize
        {
            get => orthographicSizeValue;
            set => orthographicSizeValue = value;
        }

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        internal readonly List<KeyValuePair<GameObject, ParticleCollisionEvent>> collisions = new List<KeyValuePair<GameObject, ParticleCollisionEvent>>();

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            collisionEvents.AddRange(collisions.Where(c => c.Key == go).Select(c => c.Value));
            return collisionEvents.Count;
        }
    }
}
