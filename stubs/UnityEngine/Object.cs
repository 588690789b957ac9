// Stand-in for the Unity engine: objects, game objects, components, transforms and the messages
// (Awake, Start, Update, OnGUI, OnDisable, SendMessage) that the engine sends to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_bDestroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal virtual bool IsDestroyed { get { return m_bDestroyed; } }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        static bool IsNull(Object o) { return o is null || o.IsDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return (o is null || o is Object) && this == (o as Object); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original)
        {
            Transform trOriginal = ((GameObject)original).transform;
            return Instantiate(original, trOriginal.position, trOriginal.rotation);
        }

        // Copies the whole hierarchy into the scene; references inside it point at the copies,
        // and Awake runs on every component once the whole copy is made.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = ((GameObject)original).CopyTree(map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component src && !(src is Transform)) ((Component)pair.Value).CopyFrom(src, map);
            }
            foreach (var go in map.Values.OfType<GameObject>()) Engine.Enter(go);
            // Every copied component gets Awake here, even on objects copied inactive, and none
            // gets OnEnable; Unity delays Awake on an inactive object until it is activated and
            // follows Awake with OnEnable.
            foreach (var component in map.Values.OfType<Component>().ToArray()) component.Send("Awake");
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed: passing a component makes the cast throw
        /// InvalidCastException, whereas Unity's Destroy removes just that component.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy((GameObject)obj); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.s_scene.Where(go => go.activeInHierarchy))
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.m_components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_bInScene;
        bool m_bActive = true;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool bInScene)
        {
            this.name = name;
            m_transform = (Transform)Attach(new Transform());
            if (bInScene) Engine.Enter(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        internal bool activeInHierarchy
        {
            get { return m_bActive && !m_bDestroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable is sent to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { m_bActive = value; }

        public T GetComponent<T>() where T : Component
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        // On an object in the scene, Awake runs at once; an asset's components get none.
        public T AddComponent<T>() where T : Component
        {
            Component component = Attach((Component)Activator.CreateInstance(typeof(T)));
            if (m_bInScene && activeInHierarchy) component.Send("Awake");
            return (T)component;
        }

        public void SendMessage(string methodName)
        {
            // A component with no such method is passed over silently; Unity's SendMessage by
            // default logs an error when no component receives the message.
            foreach (Component component in m_components.ToArray()) component.Send(methodName);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's GameObject.Find also reads a name with slashes
            // as a path through the hierarchy.
            return Engine.s_scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal Component Attach(Component component)
        {
            component.m_go = this;
            m_components.Add(component);
            return component;
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, false) { m_bActive = m_bActive };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyLocal(transform);
            foreach (Component component in m_components.Where(c => !(c is Transform)))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in transform) child.gameObject.CopyTree(map).transform.SetParentLocal(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        internal GameObject m_go;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public Renderer renderer { get { return m_go.renderer; } }
        public Rigidbody rigidbody { get { return m_go.rigidbody; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        internal override bool IsDestroyed { get { return m_go.m_bDestroyed; } }

        public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }

        // Copies the public fields, as the engine copies a component's serialized values.
        internal virtual void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, and an array of anything but Objects is shared with
            // the original; Unity also copies private fields marked for serialization and gives
            // the clone its own arrays.
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(this, MapCopy(field.GetValue(src), map));
            }
        }

        static object MapCopy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out Object copy)) return copy;
            if (value is Object[] array)
            {
                var copied = (Object[])array.Clone();
                for (int i = 0; i < copied.Length; i++) copied[i] = (Object)MapCopy(copied[i], map);
                return copied;
            }
            return value;
        }

        // Calls the script's method of that name, whatever its access, most derived first.
        internal void Send(string message)
        {
            Type type = GetType();
            if (!s_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
                s_messages[(type, message)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it sends no OnEnable or OnDisable, as setting enabled does
        /// in Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_bStarted;
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();
        Quaternion m_localRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        Vector3 lossyScale { get { return m_parent is null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return m_parent is null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent is null ? value : Vector3.Scale(Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position), Vector3.Invert(m_parent.lossyScale)); }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        // A new parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 vecPos = position, vecScale = lossyScale;
                Quaternion qRot = rotation;
                SetParentLocal(value);
                position = vecPos;
                rotation = qRot;
                localScale = m_parent is null ? vecScale : Vector3.Scale(vecScale, Vector3.Invert(m_parent.lossyScale));
            }
        }

        public Transform FindChild(string name) { return m_children.Find(child => child.name == name); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        internal void SetParentLocal(Transform value)
        {
            m_parent?.m_children.Remove(this);
            m_parent = value;
            m_parent?.m_children.Add(this);
        }

        internal void CopyLocal(Transform src)
        {
            localPosition = src.localPosition;
            m_localRotation = src.m_localRotation;
            localScale = src.localScale;
        }
    }
}
