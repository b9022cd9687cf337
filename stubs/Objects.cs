// Stand-in for Unity's objects, components and transforms, written for this project's scripts:
// only the members they call, plus what the host (example/) needs to build scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>Copies original and its children into the scene, pointing references inside the copied hierarchy at the copies.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<GameObject, GameObject>();
            GameObject copy = Copy(original, null, copies);
            foreach (var (from, to) in copies)
            {
                for (int i = 0; i < from.components.Count; i++)
                {
                    foreach (FieldInfo field in SerializedFields(from.components[i].GetType()))
                    {
                        object value = field.GetValue(from.components[i]);
                        if (value is GameObject go && copies.TryGetValue(go, out var goCopy)) value = goCopy;
                        else if (value is Component c && copies.TryGetValue(c.gameObject, out var owner)) value = owner.components[c.gameObject.components.IndexOf(c)];
                        field.SetValue(to.components[i], value);
                    }
                }
            }
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject from, GameObject parent, Dictionary<GameObject, GameObject> copies)
        {
            var to = new GameObject(parent == null ? from.name + "(Clone)" : from.name, parent) { tag = from.tag, layer = from.layer };
            to.SetActive(from.activeSelf);
            copies[from] = to;
            foreach (Component c in from.components.Skip(1)) to.AddComponent(c.GetType());
            foreach (Transform child in from.transform.children) Copy(child.gameObject, to, copies);
            return to;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly) yield return f;
        }

        /// <summary>Removes the object and its children at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        /// <summary>Set by the host for a prefab: kept out of the scene, it gets no messages and is not found by tag.</summary>
        public bool isAsset;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name = "New Game Object", GameObject parent = null)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            if (parent != null) transform.SetParent(parent.transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public void SetActive(bool value) => active = value;
        /// <summary>In the scene, not destroyed, and active with all its parents.</summary>
        internal bool live => !destroyed && active && (transform.parent == null ? !isAsset : transform.parent.gameObject.live);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // As Unity's serializer does, null fields of a [Serializable] class get an instance.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType.IsDefined(typeof(SerializableAttribute)) && f.FieldType.IsClass && !f.FieldType.IsArray && f.FieldType != typeof(string) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.live && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        [SerializeField] Vector3 upward = new Vector3(0, 1, 0);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>A child keeps its offset from its parent and so moves with it.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 up { get => upward; set => upward = value.normalized; }

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Console.Error.WriteLine(message);

        /// <summary>Runs the routine to its first yield now, and on from there each frame.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
        public void StopAllCoroutines() => Engine.Stop(this);
    }

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
