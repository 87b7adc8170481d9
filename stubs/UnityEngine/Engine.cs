/*
 * Stand-in for the Unity player loop: the scene objects, the message methods found by name as Unity
 * finds them, one frame in Unity's order, Invoke, Destroy at the end of the frame, Instantiate,
 * scenes and assets registered by name, input, IMGUI clicks and the printed lines. The start
 * program and the tests drive it through the public members here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        private class PendingInvoke
        {
            public MonoBehaviour Target;
            public MethodInfo Method;
            public float Due, Rate;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<PendingInvoke> _invokes = new List<PendingInvoke>();
        private static readonly List<KeyValuePair<string, bool>> _loads = new List<KeyValuePair<string, bool>>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<Object>> _assetBuilders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static HashSet<string> _pendingDown = new HashSet<string>(), _pendingUp = new HashSet<string>();
        private static List<string> _pendingClicks = new List<string>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private static int _building; // > 0 while a scene or an asset is built: nothing wakes yet
        private static bool _buildingAsset, _inFrame;

        internal static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        internal static List<string> guiClicks = new List<string>();

        /// <summary>Every line printed by Debug.Log and the stand-ins, in order.</summary>
        public static readonly List<string> Lines = new List<string>();

        /// <summary>Exceptions thrown by messages; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The IMGUI buttons and labels drawn in the last OnGUI pass.</summary>
        public static List<string> GuiLabels = new List<string>();

        public static bool QuitRequested;

        public static void Print(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        // ---- scenes and assets ----

        public static void RegisterScene(string name, Action build) { _scenes[name] = build; }
        public static void RegisterAsset(string path, Func<Object> build) { _assetBuilders[path] = build; }

        internal static Object LoadAsset(string path)
        {
            Object asset;
            Func<Object> build;
            if (!_assets.TryGetValue(path, out asset) && _assetBuilders.TryGetValue(path, out build))
            {
                bool wasAsset = _buildingAsset;
                _building++;
                _buildingAsset = true;
                try { asset = _assets[path] = build(); }
                finally { _building--; _buildingAsset = wasAsset; }
            }
            return asset;
        }

        internal static void Load(string name, bool additive)
        {
            _loads.Add(new KeyValuePair<string, bool>(name, additive));
            if (!_inFrame)
            {
                DoLoads();
            }
        }

        private static void DoLoads()
        {
            while (_loads.Count > 0)
            {
                KeyValuePair<string, bool> load = _loads[0];
                _loads.RemoveAt(0);
                Action build;
                if (!_scenes.TryGetValue(load.Key, out build))
                {
                    Print("Scene '" + load.Key + "' couldn't be loaded because it has not been added to the build settings.");
                    continue;
                }
                if (!load.Value)
                {
                    foreach (GameObject root in Roots().Where(r => !r.keep).ToList())
                    {
                        DestroyNow(root);
                    }
                    Application.loadedLevelName = load.Key;
                    Time.timeSinceLevelLoad = 0;
                }
                int first = _objects.Count;
                _building++;
                try { build(); }
                finally { _building--; }
                foreach (GameObject root in _objects.Skip(first).Where(g => g.transform.parent == null).ToList())
                {
                    Activate(root);
                }
            }
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            go.inScene = !_buildingAsset;
            if (go.inScene)
            {
                _objects.Add(go);
            }
        }

        /// <summary>In the scene and not being built: messages run.</summary>
        internal static bool Live(GameObject go) { return go.inScene && !go.destroyed && _building == 0; }

        internal static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        private static IEnumerable<GameObject> Roots() { return _objects.Where(g => g.transform.parent == null); }

        internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.activeInHierarchy)
            {
                yield break;
            }
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                foreach (GameObject child in Tree(go.transform.GetChild(i).gameObject, activeOnly))
                {
                    yield return child;
                }
            }
        }

        /// <summary>The active objects of the scene, in hierarchy order.</summary>
        public static IEnumerable<GameObject> SceneObjects() { return Roots().ToList().SelectMany(r => Tree(r, true)); }

        internal static List<Component> SceneComponents() { return SceneObjects().SelectMany(g => g.components).ToList(); }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour && ((Behaviour)c).enabled && !c.destroyed)
            {
                Call(c, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                Wake(c);
            }
            foreach (GameObject child in Children(go).Where(g => g.activeSelf))
            {
                Activate(child);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c.awoken && c is Behaviour && ((Behaviour)c).enabled)
                {
                    Call(c, "OnDisable");
                }
            }
            foreach (GameObject child in Children(go).Where(g => g.activeSelf))
            {
                Deactivate(child);
            }
        }

        private static List<GameObject> Children(GameObject go)
        {
            return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList();
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !_toDestroy.Contains(obj))
            {
                _toDestroy.Add(obj);
            }
        }

        private static void FlushDestroys()
        {
            while (_toDestroy.Count > 0)
            {
                Object obj = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                if (obj.destroyed)
                {
                    continue;
                }
                if (obj is GameObject)
                {
                    DestroyNow((GameObject)obj);
                    continue;
                }
                var c = (Component)obj;
                if (c.awoken && c is Behaviour && ((Behaviour)c).enabled && Live(c.go) && c.go.activeInHierarchy)
                {
                    Call(c, "OnDisable");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>
        /// Neither this nor FlushDestroys ever sends OnDestroy, whether on Destroy or on a scene
        /// load; Unity sends OnDestroy to the scripts of each destroyed object or component.
        /// </summary>
        private static void DestroyNow(GameObject go)
        {
            if (Live(go) && go.activeInHierarchy)
            {
                Deactivate(go);
            }
            foreach (GameObject g in Tree(go, false).ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                _objects.Remove(g);
            }
            go.transform.SetParentKeepLocal(null);
        }

        /// <summary>Instantiate: copies the hierarchy, re-points references into it, then wakes the copy.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            _building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            finally { _building--; }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (Live(copy) && copy.activeSelf)
            {
                Activate(copy);
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (GameObject child in Children(source))
            {
                CloneTree(child, map).transform.SetParentKeepLocal(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] marks the stand-in's own state that a copy must not share
                    if (!f.IsNotSerialized)
#pragma warning restore SYSLIB0050
                    {
                        // Every field not marked [NonSerialized] is copied, private ones included,
                        // and a List is shared with the original; Unity's Instantiate copies only
                        // serialized fields and gives the copy its own lists.
                        f.SetValue(copy, Remap(f.GetValue(source), map));
                    }
                }
            }
            copy.CopyFrom(source);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped))
            {
                return mapped;
            }
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Remap(array.GetValue(i), map), i);
                }
                return array;
            }
            return value is Delegate ? null : value;
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (!_methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                _methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls the message method NAME of c, if it has one; false if it has none.</summary>
        public static bool Call(Component c, string name, object argument = null)
        {
            MethodInfo method = FindMethod(c.GetType(), name);
            if (method == null)
            {
                return false;
            }
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                // A string argument is converted to the parameter's type, an enum by name and
                // anything else with the invariant culture, so "send Name Method 3" reaches a
                // method taking an int; Unity passes the value unconverted.
                if (parameters.Length == 1 && argument is string && parameters[0].ParameterType != typeof(string))
                {
                    Type type = parameters[0].ParameterType;
                    argument = type.IsEnum ? Enum.Parse(type, (string)argument) : Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture);
                }
                method.Invoke(c, parameters.Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Print("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
            }
            return true;
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float delay, float rate)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                Print("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            _invokes.Add(new PendingInvoke { Target = target, Method = method, Due = Time.time + delay, Rate = rate });
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in _invokes.Where(i => i.Due <= Time.time).OrderBy(i => i.Due).ToList())
            {
                if (invoke.Rate > 0) invoke.Due += invoke.Rate; else _invokes.Remove(invoke);
                if (!invoke.Target.destroyed)
                {
                    Call(invoke.Target, invoke.Method.Name);
                }
            }
            _invokes.RemoveAll(i => i.Target.destroyed);
        }

        private static void Phase(string message)
        {
            foreach (Component c in SceneComponents())
            {
                if (!c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
                {
                    Call(c, message);
                }
            }
        }

        // ---- the frame ----

        /// <summary>One frame of SECONDS, in Unity's order.</summary>
        public static void Frame(float seconds)
        {
            _inFrame = true;
            down = _pendingDown;
            up = _pendingUp;
            _pendingDown = new HashSet<string>();
            _pendingUp = new HashSet<string>();
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;

            foreach (Component c in SceneComponents().Where(c => !c.started && (!(c is Behaviour) || ((Behaviour)c).enabled)))
            {
                c.started = true;
                Call(c, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the trigger checks run once per frame here, whatever the frame's
                // length; Unity runs FixedUpdate at its fixed step, zero or more times in a frame.
                Phase("FixedUpdate");
                Triggers();
            }
            Phase("Update");
            RunInvokes();
            Phase("LateUpdate");
            guiClicks = _pendingClicks;
            _pendingClicks = new List<string>();
            GuiLabels = new List<string>();
            // OnGUI runs once per frame here; Unity calls it once for each GUI event, with at
            // least a layout pass and a repaint pass each frame.
            Phase("OnGUI");
            FlushDestroys();
            _inFrame = false;
            DoLoads();
            down.Clear();
            up.Clear();
        }

        /// <summary>Runs frames of 1/30 s for SECONDS.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f && !QuitRequested; t += 1 / 30f)
            {
                Frame(1 / 30f);
            }
        }

        private static void Triggers()
        {
            List<Collider> colliders = SceneComponents().OfType<Collider>().Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Two enabled colliders on different objects meet when their bounds overlap
                    // and either one is a trigger; Unity also requires a Rigidbody on one of them.
                    if ((a.isTrigger || b.isTrigger) && a.go != b.go && a.Bounds.Intersects(b.Bounds))
                    {
                        touching.Add((a, b));
                        string message = _touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        Send(a, message, b);
                        Send(b, message, a);
                    }
                }
            }
            // A pair that no longer overlaps is simply dropped, with no OnTriggerExit, unlike
            // Unity.
            _touching = touching;
        }

        private static void Send(Collider to, string message, Collider other)
        {
            foreach (Component c in to.go.components.ToList())
            {
                // Disabled behaviours get no trigger message here; Unity sends trigger messages to
                // disabled scripts as well.
                if (!c.destroyed && to.go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
                {
                    Call(c, message, other);
                }
            }
        }

        // ---- input the start program feeds ----

        /// <summary>A key (KeyCode name) or an input button goes down; scripts see it in the next frame.</summary>
        public static void Press(string name) { _pendingDown.Add(name); }
        public static void Release(string name) { _pendingUp.Add(name); }

        public static void Touch(float x)
        {
            Input.touches = new[] { new Touch { position = new Vector2(x, Screen.height / 2f) } };
            Input.mousePosition = new Vector3(x, Screen.height / 2f, 0);
        }

        /// <summary>The IMGUI button drawn with LABEL is clicked in the next OnGUI pass.</summary>
        public static void ClickGui(string label) { _pendingClicks.Add(label); }

        /// <summary>Back to an empty player: no scene, no assets built, no pending calls, time reset.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots().ToList())
            {
                DestroyNow(root);
            }
            _toDestroy.Clear();
            _invokes.Clear();
            _loads.Clear();
            _assets.Clear();
            _touching.Clear();
            Lines.Clear();
            Errors.Clear();
            QuitRequested = false;
            Time.timeScale = 1;
            Time.time = Time.timeSinceLevelLoad = 0;
            Input.touches = new Touch[0];
            Application.loadedLevelName = "";
        }
    }
}
