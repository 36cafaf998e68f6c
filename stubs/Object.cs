// Stand-in for the Unity engine (not Unity's code): objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>False for null and for destroyed objects.</summary>
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Instantiate(original, position, rotation);

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(routine);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool live)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (live)
            {
                Engine.objects.Add(this);
                Engine.changes++;
            }
        }

        /// <summary>For the host: a prefab, an asset that is not live in the scene until it is instantiated.</summary>
        public static GameObject Asset(string name) => new GameObject(name, false);

        public void SetActive(bool value)
        {
            active = value;
            Engine.changes++;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls a script's Awake when it is added to an active object; this stub calls
            // nothing here.
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.changes++;
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component
            => GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// Unity throws for a tag that is not defined; this stub gives an empty array.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && Engine.Live(o)).ToArray();
    }

    /// <summary>Children keep their offset from the parent; rotation and scale are each object's own.</summary>
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set
            {
                localPosition = parentTransform == null ? value : value - parentTransform.position;
                // Boxes without a body are filed by place; moving one files them again.
                if (GetComponent<BoxCollider2D>() != null && GetComponent<Rigidbody2D>() == null)
                {
                    Engine.changes++;
                }
            }
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public Vector3 up
        {
            get
            {
                float radians = rotation.degrees * MathF.PI / 180;
                return new Vector3(-MathF.Sin(radians), MathF.Cos(radians));
            }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Unity's Translate moves along the object's own axes by default; this one moves in world
        /// space.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }
}
