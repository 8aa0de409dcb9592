// Stand-in for the Unity engine (not the engine): GameObject, Component and Transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene)
            {
                Engine.Objects.Add(this);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            Serialization.FillEmpty(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Engine.Refresh(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Tree(this, true).SelectMany(go => go.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        [SerializeField] private Vector3 localPositionValue;
        [SerializeField] private Vector3 localScaleValue = Vector3.one;
        [SerializeField] private Vector3 localEulerAnglesValue;
        [SerializeField] private Quaternion rotationValue = Quaternion.identity;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 localEulerAngles
        {
            get => localEulerAnglesValue;
            set => localEulerAnglesValue = value;
        }

        /// <summary>
        /// Rotation is stored as given and never follows the parent, and localEulerAngles is a
        /// separate field that it does not update; in Unity both describe one orientation, and a
        /// child turns with its parent.
        /// </summary>
        public Quaternion rotation
        {
            get => rotationValue;
            set => rotationValue = value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);

        /// <summary>
        /// World position here combines only the parents' positions and scales and ignores every
        /// rotation, whereas Unity also rotates the local offset by the parent's rotation.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.position + Vector3.Scale(localPositionValue, parentTransform.lossyScale);
            set
            {
                if (parentTransform == null)
                {
                    localPositionValue = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale;
                Vector3 offset = value - parentTransform.position;
                localPositionValue = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
                if (value != null && value.gameObject.prefab && !gameObject.prefab)
                {
                    Engine.MakePrefab(gameObject);
                }
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        private static float Divide(float value, float scale)
        {
            return scale == 0f ? 0f : value / scale;
        }
    }
}
