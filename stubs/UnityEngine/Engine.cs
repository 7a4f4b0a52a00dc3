// Engine stand-in (not the engine): the frame loop that the engine runs around the game's scripts.
// The host program (the start, or a test) calls Engine.Frame once a frame; everything else here is
// what the engine does by itself: Awake/Start/Update/LateUpdate/OnGUI by name, coroutines, Invoke,
// Destroy at the end of the frame, level loads and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingLevel;

        /// <summary>True once Application.Quit has run OnApplicationQuit; the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Number of frames run since the last Reset.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Forgets every object, coroutine and timer, and sets the clock to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            pendingLevel = null; QuitRequested = false; FrameCount = 0;
            Time.Reset(); Input.Reset(); Application.loadedLevelName = "";
            Network.Reset();
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            if (QuitRequested) return;
            Time.Advance(deltaTime);
            FrameCount++;
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.awoken) { mb.started = true; Call(mb, "Start", null, false); }
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update", null, false);
            RunInvokes();
            RunCoroutines();
            foreach (Animation a in Components<Animation>()) a.Tick(deltaTime);
            Network.Pump();
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate", null, false);
            // OnGUI runs once a frame here, while Unity calls it several times a frame: once for
            // layout, once for repaint and once for each input event.
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "OnGUI", null, false);
            RunDestroys();
            if (pendingLevel != null) FinishLoadLevel();
            Input.EndFrame();
        }

        /// <summary>Runs frames of deltaTime until the condition holds or maxFrames have run; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame(deltaTime);
            }
            return condition();
        }

        static IEnumerable<T> Components<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is T t && !c.destroyed) yield return t;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour mb in Components<MonoBehaviour>())
                if (mb.enabled && !mb.destroyed && !mb.go.destroyed && mb.go.activeInHierarchy) yield return mb;
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (go.template || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.gameObject);
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            lock (methodCache)
            {
                if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
                {
                    var list = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                        list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
                    methodCache[(type, name)] = found = list.ToArray();
                }
                return found;
            }
        }

        /// <summary>
        /// Calls a message by name, public or not, with no argument or with value; a coroutine
        /// message is started. An exception is logged and the frame goes on, as in the engine.
        /// </summary>
        internal static bool Call(MonoBehaviour mb, string name, object value, bool withValue)
        {
            MethodInfo[] methods = Methods(mb.GetType(), name);
            MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && withValue && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                ?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(m.IsStatic ? null : mb, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        /// <summary>Sends a message with arguments to every behaviour of an object (the network callbacks and RPCs).</summary>
        internal static bool CallWithArgs(GameObject go, string name, object[] args)
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                for (Type t = mb.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        object[] callArgs;
                        if (ps.Length == args.Length) callArgs = args;
                        else if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo))
                            callArgs = args.Concat(new object[] { Network.CurrentInfo }).ToArray();
                        else continue;
                        try { m.Invoke(mb, callArgs); }
                        catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                        any = true;
                        goto next;
                    }
                }
            next:;
            }
            return any;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                // A coroutine here ends only when its owner or the owner's GameObject is
                // destroyed; Unity also stops it when the GameObject is deactivated, but here one
                // on an inactive object keeps stepping.
                if (co.owner.destroyed || co.owner.go == null || co.owner.go.destroyed) { co.done = true; }
                else if (Ready(co)) Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            object current = co.stack.Peek().Current;
            if (current is WaitForSeconds w) return Time.time >= w.until;
            if (current is WWW www) return www.isDone;
            if (current is Coroutine other) return other.done;
            return true;
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w && w.until < 0) w.until = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        internal static void ScheduleInvoke(MonoBehaviour mb, string name, float at) { invokes.Add((mb, name, at)); }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.at) continue;
                invokes.Remove(inv);
                if (!inv.mb.destroyed) Call(inv.mb, inv.name, null, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float at) { destroys.Add((obj, at)); }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (Time.time < d.at) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                objects.Remove(go);
                go.transform.parent = null;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null, false);
                c.destroyed = true;
                if (!(c is Transform)) c.go.components.Remove(c);
            }
            else obj.OnEngineDestroy();
        }

        internal static void LoadLevel(string name) { pendingLevel = name; }

        static void FinishLoadLevel()
        {
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            Application.loadedLevelName = level;
            Time.LevelLoaded();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !c.destroyed) Call(mb, "OnLevelWasLoaded", 0, true);
        }

        internal static void Quit()
        {
            if (QuitRequested) return;
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !c.destroyed) Call(mb, "OnApplicationQuit", null, false);
            QuitRequested = true;
        }

        /// <summary>Instantiate: a copy of the object, its children and its components' fields.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(srcGo, null, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            AwakeTree(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { activeSelf = src.activeSelf, layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localScale = src.transform.localScale;
            go.transform.position = src.transform.position;
            go.transform.rotation = src.transform.rotation;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only what the engine serializes is copied: public fields of the game's
                    // scripts, and the engine components' own values.
                    bool engineOwn = t.Assembly == typeof(Engine).Assembly;
                    // For the game's scripts only public fields are copied, so a private field
                    // marked SerializeField, which Unity's Instantiate copies, keeps its default
                    // value in the clone.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (engineOwn ? t == typeof(MonoBehaviour) : !f.IsPublic)) continue;
                    object v = f.GetValue(src);
                    if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                    f.SetValue(dst, v);
                }
            }
        }
    }
}
