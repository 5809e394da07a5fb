// The host: a stand-in, not an engine API. It does what the engine (Unity) does by itself: steps the
// frames (Awake, Start, FixedUpdate with physics and triggers, Update, coroutines, LateUpdate, then
// destroys), holds the prefabs that PhotonNetwork.Instantiate loads by name, sets the input, names
// layers, clears the scene and all static state between runs, keeps the engine's and the network's
// own errors, and plays the other clients and the game server's rooms for the network stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIns
{
    public static class Host
    {
        public static readonly List<string> Errors = new List<string>();
        public static List<string> Log => log;
        public static readonly List<SentRpc> SentRpcs = new List<SentRpc>();

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<string> log = new List<string>();
        internal static readonly List<Action> later = new List<Action>();
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static double time;
        internal static int frame;
        internal static bool inFrame;

        public static void Reset()
        {
            scene.Clear(); pendingAwake.Clear(); destroyQueue.Clear(); coroutines.Clear(); log.Clear(); later.Clear();
            Errors.Clear(); SentRpcs.Clear(); prefabs.Clear(); contacts.Clear();
            // Only Default and Ignore Raycast are named after Reset; Unity also has TransparentFX,
            // Water and UI built in, which exist here only after NameLayer.
            layers.Clear(); layers["Default"] = 0; layers["Ignore Raycast"] = 2;
            time = 0; frame = 0; Time.deltaTime = 0;
            PlayerPrefs.values.Clear();
            Input.keys.Clear(); Input.buttons.Clear(); Input.previous.Clear(); Input.downs.Clear(); Input.pressed.Clear(); Input.axes.Clear();
            UnityEngine.Random.rng = new System.Random();
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            Application.quitCalled = false; Application.loadedLevel = -1;
            PhotonNetwork.Reset();
        }

        public static void Step(float dt = 1 / 60f)
        {
            inFrame = true; frame++; time += dt; Time.deltaTime = dt;
            Input.BeginFrame();
            foreach (var a in later.ToList()) { later.Remove(a); a(); }
            AwakePending();
            for (bool any = true; any;)
            {
                any = false;
                foreach (var m in Behaviours().Where(m => m.awoken && !m.started && m.isActiveAndEnabled).ToList())
                {
                    m.started = any = true;
                    Call(m, Method(m.GetType(), "Start", 0), null);
                }
            }
            // FixedUpdate runs exactly once per Step with the frame's dt, whereas Unity runs it
            // zero or more times per frame on its own fixed timestep.
            Pass("FixedUpdate");
            PhysicsStep(dt);
            Pass("Update");
            foreach (var c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) Finish(c);
                else if (c.frame < frame && time >= c.resumeAt - 1e-9 && (c.waitFor == null || c.waitFor.done) && !Advance(c)) Finish(c);
            }
            Pass("LateUpdate");
            foreach (var o in destroyQueue.ToList()) Remove(o);
            destroyQueue.Clear();
            Input.EndFrame();
            inFrame = false;
        }

        public static void Run(float seconds, float dt = 1 / 60f)
        {
            for (double t = dt; t <= seconds + 1e-6; t += dt) Step(dt);
        }

        public static void AddPrefab(GameObject prefab)
        {
            foreach (var g in Hierarchy(prefab)) { scene.Remove(g); g.asset = true; }
            pendingAwake.RemoveAll(m => m.gameObject.asset);
            prefabs[prefab.name] = prefab;
        }
        public static GameObject Prefab(string name) => prefabs.TryGetValue(name, out var p) ? p : null;

        public static void SetKey(string key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetButton(string button, bool down) { if (down) Input.buttons.Add(button); else Input.buttons.Remove(button); }
        // Held down for the next frame only.
        public static void PressButton(string button) => Input.pressed.Add(button);
        public static void NameLayer(int layer, string name) => layers[name] = layer;

        // The network stand-in's other clients and the game server's rooms.
        public static void AddRoom(string name, int maxPlayers, int playerCount = 1, string lobby = "") =>
            PhotonNetwork.AddRemoteRoom(name, maxPlayers, playerCount, lobby);
        public static PhotonPlayer RemoteJoin() => PhotonNetwork.RemoteJoin();
        public static void RemoteLeave(PhotonPlayer player) => PhotonNetwork.RemoteLeave(player);

        internal static IEnumerable<GameObject> Hierarchy(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => Hierarchy(c.gameObject)));
        static IEnumerable<MonoBehaviour> Behaviours() => scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>());
        internal static IEnumerable<Collider> Colliders() =>
            scene.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c && c.enabled);

        static void Pass(string name)
        {
            foreach (var m in Behaviours().ToList())
                if (m && m.started && m.isActiveAndEnabled && Method(m.GetType(), name, 0) is MethodInfo mi) Call(m, mi, null);
        }

        internal static void AwakePending()
        {
            for (var ready = Ready(); ready.Count > 0; ready = Ready())
                foreach (var m in ready)
                {
                    pendingAwake.Remove(m);
                    m.awoken = true;
                    Call(m, Method(m.GetType(), "Awake", 0), null);
                }
        }
        static List<MonoBehaviour> Ready() => pendingAwake.Where(m => m && !m.gameObject.asset && m.gameObject.activeInHierarchy).ToList();

        static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var x in Hierarchy(g).ToList())
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                    scene.Remove(x);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        // Physics: bodies move by their velocity, then overlapping pairs where either is a trigger
        // (and either has a body) get OnTriggerEnter, OnTriggerStay and OnTriggerExit.
        static void PhysicsStep(float dt)
        {
            // No solid contacts are resolved here, and no OnCollisionEnter, OnCollisionStay or
            // OnCollisionExit is sent, whereas Unity does both.
            foreach (var rb in scene.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) rb.Integrate(dt);
            var cols = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && (Body(a) || Body(b)) && Physics.Overlap(a, b))
                        now.Add((a, b));
                }
            foreach (var p in now.ToList()) Trigger(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in contacts.Where(p => !now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)).ToList()) Trigger(p, "OnTriggerExit");
            contacts = now;
        }
        static bool Body(Collider c) => c is CharacterController || c.attachedRigidbody;
        static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;
        static void Trigger((Collider a, Collider b) p, string message)
        {
            if (Alive(p.a) && Alive(p.b)) Send(new[] { p.a.gameObject }, message, true, p.b, SendMessageOptions.DontRequireReceiver);
            if (Alive(p.a) && Alive(p.b)) Send(new[] { p.b.gameObject }, message, true, p.a, SendMessageOptions.DontRequireReceiver);
        }

        // Instantiate: clones the hierarchy and its components; fields that point into the original
        // point into the clone, arrays and lists are copied; then Awake runs on the clone.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeAwake)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            beforeAwake?.Invoke(root);
            AwakePending();
            return (Object)map[original];
        }
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                g.Attach(n);
                if (n is MonoBehaviour m) pendingAwake.Add(m);
                map[c] = n;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            if (!source.activeSelf) g.SetActive(false);
            return g;
        }
        // The engine's own components are copied whole; scripts by their serialized fields.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // For a type outside this assembly, private fields are skipped even with
            // [SerializeField], which Unity copies. A public field of a type Unity cannot
            // serialize, such as a Dictionary, keeps the original's object here, where Unity
            // leaves it at its initializer.
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (t.Assembly == typeof(Host).Assembly || f.IsPublic))
                        f.SetValue(to, Map(f.GetValue(from), map));
            }
        }
        // As the engine's serializer does: a script's serialized strings, arrays and lists start empty.
        internal static void InitSerialized(Component c)
        {
            if (c.GetType().Assembly == typeof(Host).Assembly) return;
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(c) == null && !f.IsNotSerialized && f.IsPublic)
                {
                    var t = f.FieldType;
                    if (t == typeof(string)) f.SetValue(c, "");
                    else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                }
        }
        static object Map(object v, Dictionary<object, object> map)
        {
            if (v != null && map.TryGetValue(v, out var m)) return m;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            // Elements that are not mapped objects, such as instances of a [Serializable] class,
            // are shared with the original here, whereas Unity copies them.
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Map(x, map));
                return n;
            }
            return v;
        }

        // SendMessage: the named method on every script of the objects; one without parameters is
        // called even when an argument is given; one that returns IEnumerator runs as a coroutine.
        internal static void Send(IEnumerable<GameObject> targets, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            bool received = false;
            foreach (var g in targets.ToList().Where(g => g && g.activeInHierarchy))
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                {
                    var all = Methods(m.GetType(), name);
                    if (all.Length == 0) continue;
                    received = true;
                    var one = all.FirstOrDefault(x => x.GetParameters().Length == 1 && hasArg &&
                        (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
                    var none = all.FirstOrDefault(x => x.GetParameters().Length == 0);
                    if (one != null) Call(m, one, new[] { arg });
                    else if (none != null) Call(m, none, null);
                    else Errors.Add($"Failed to call function {name} of class {m.GetType().Name}: the arguments do not fit.");
                }
            if (!received && options == SendMessageOptions.RequireReceiver) Errors.Add($"SendMessage {name} has no receiver!");
        }

        internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            if (method == null) return null;
            object result;
            try { result = method.Invoke(target, args); }
            catch (TargetInvocationException e) { Error(e.InnerException); return null; }
            if (result is IEnumerator routine) target.StartCoroutine(routine);
            return result;
        }
        static void Error(Exception e) => Errors.Add($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !list.Any(b => b.GetBaseDefinition() == m.GetBaseDefinition())));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }
        internal static MethodInfo Method(Type type, string name, int parameters) => Methods(type, name).FirstOrDefault(m => m.GetParameters().Length == parameters);

        // Coroutines run to their first yield at once, then resume after each frame's Update;
        // they understand null, WaitForSeconds and another coroutine.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            if (Advance(c)) coroutines.Add(c); else c.done = true;
            return c;
        }
        static bool Advance(Coroutine c)
        {
            try { if (!c.routine.MoveNext()) return false; }
            catch (Exception e) { Error(e); return false; }
            var y = c.routine.Current;
            c.frame = frame;
            // Any other yield, for instance WaitForEndOfFrame or WaitForFixedUpdate, just waits
            // until after the next Update here; Unity resumes those at the end of the frame or
            // after FixedUpdate.
            c.resumeAt = y is WaitForSeconds w ? time + w.seconds : 0;
            c.waitFor = y as Coroutine ?? (y is IEnumerator e2 ? StartCoroutine(c.owner, e2) : null);
            return true;
        }
        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }
    }

    public class SentRpc
    {
        public string method;
        public PhotonTargets? targets;
        public PhotonPlayer player;
        public object[] args;
    }
}
