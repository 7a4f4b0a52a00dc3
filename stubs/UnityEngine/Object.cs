// Engine stand-in (not the engine): a plain replacement of the Unity 4 object model that the game's
// scripts call: objects, components, transforms and messages. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public string name { get { return _name; } set { _name = value ?? ""; } }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return IsAlive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool la = IsAlive(a), lb = IsAlive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !IsAlive(this)); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (IsAlive(obj)) Engine.ScheduleDestroy(obj, Time.time + t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            // The array's element type is the type asked for, so "as GameObject[]" works as in the engine.
            Object[] found = (Object[])Array.CreateInstance(type, list.Count);
            list.CopyTo(found);
            return found;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

        internal virtual void OnEngineDestroy() { destroyed = true; }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public new string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
        public Light light { get { return GetComponent<Light>(); } }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        /// <summary>
        /// Setting enabled here only stores the flag and calls no OnEnable or OnDisable, unlike
        /// Unity, which calls one of them when the value changes.
        /// </summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.ScheduleInvoke(this, methodName, Time.time + time); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool keep;
        internal bool template;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asTemplate)
        {
            this.name = name;
            template = asTemplate;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            if (!template) Engine.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public int layer { get; set; }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.AwakeTree(this);
        }
        public void SetActiveRecursively(bool state)
        {
            activeSelf = state;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
            if (state) Engine.AwakeTree(this);
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (!template && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list) where T : Component
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed)
                    received |= Engine.Call(mb, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Vector3 _position;
        Quaternion _rotation = Quaternion.identity;

        /// <summary>
        /// Scale here only affects TransformPoint and InverseTransformPoint on this transform;
        /// children's stored positions do not grow or shrink with their parent, unlike Unity.
        /// </summary>
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        /// <summary>
        /// The stored position is the world position, so setting it moves only this transform and
        /// its children stay where they are, unlike Unity, where children follow their parent.
        /// </summary>
        public Vector3 position { get { return _position; } set { _position = value; } }
        /// <summary>
        /// Setting rotation likewise turns only this transform and leaves its children's world
        /// rotations as they were, unlike Unity, where children turn with their parent.
        /// </summary>
        public Quaternion rotation { get { return _rotation; } set { _rotation = value; } }
        public Vector3 localPosition
        {
            get { return _parent == null ? _position : _parent.InverseTransformPoint(_position); }
            set { _position = _parent == null ? value : _parent.TransformPoint(value); }
        }
        public Quaternion localRotation
        {
            get { return _parent == null ? _rotation : Quaternion.Inverse(_parent.rotation) * _rotation; }
            set { _rotation = _parent == null ? value : _parent.rotation * value; }
        }
        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
            }
        }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.go.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p) { return _position + _rotation * Vector3.Scale(localScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(_rotation) * (p - _position);
            Vector3 s = localScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - _position;
            if (dir.sqrMagnitude > 0) _rotation = Quaternion.LookRotation(dir);
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { _rotation = _rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference r) { return !ReferenceEquals(r, null); }
        public static bool operator ==(TrackedReference a, TrackedReference b) { return ReferenceEquals(a, b); }
        public static bool operator !=(TrackedReference a, TrackedReference b) { return !ReferenceEquals(a, b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
