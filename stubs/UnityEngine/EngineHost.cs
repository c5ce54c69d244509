// Stand-in for the engine's player loop, and its host surface: the part of the engine that the
// game never calls, used by the example host and the tests to register scenes and assets, load a
// scene, run frames for a number of simulated seconds, press a key and reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static int deferDepth;
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// True once the game has called Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// A GameObject becomes a prefab: out of the world, never woken, only cloned.
        /// </summary>
        public static void RegisterAsset(string name, Object asset)
        {
            assets[name] = asset;
            var go = asset as GameObject;
            if (go != null) MarkAsset(go);
        }

        private static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) MarkAsset(child.gameObject);
        }

        /// <summary>
        /// Builds objects as a scene file holds them: fields are set first, then every new active
        /// script gets Awake and OnEnable.
        /// </summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                deferDepth--;
            }
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) WakeTree(go);
        }

        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.dontDestroyOnLoad).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            Build(build);
        }

        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        /// <summary>
        /// Runs frames of 0.02 s of real time each (at least one) for that many simulated seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>
        /// Empties the world: objects, scenes, assets, saved data, time and keys, as a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            assets.Clear();
            keysDown.Clear();
            keysPressed.Clear();
            pendingScene = null;
            QuitRequested = false;
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Application.loadedLevelName = null;
            Random.source = new System.Random(1);
        }

        private static void Frame()
        {
            // Every frame lasts exactly fixedDeltaTime times timeScale and runs one FixedUpdate
            // pass, so at timeScale 0.5 FixedUpdate still comes once per frame with a halved
            // deltaTime; Unity keeps the fixed step and runs FixedUpdate on fewer frames instead.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            CallStart();
            if (Time.timeScale > 0)
            {
                foreach (var script in Scripts()) Send(script, "FixedUpdate");
                Resume(c => c.waitingFor is WaitForFixedUpdate);
            }
            // Unity's loop also sends LateUpdate after Update and steps physics with its collision
            // messages; here scripts get only Start, FixedUpdate and Update.
            foreach (var script in Scripts()) Send(script, "Update");
            Resume(c => !(c.waitingFor is WaitForFixedUpdate) && Time.time >= c.resumeTime);
            keysDown.Clear();
            foreach (var obj in destroyQueue.ToList())
            {
                destroyQueue.Remove(obj);
                if (!obj.destroyed) DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
                CallStart();
            }
        }

        /// <summary>
        /// Start comes before a script's first Update, and before any tap on a newly loaded scene.
        /// </summary>
        private static void CallStart()
        {
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
        }

        private static List<MonoBehaviour> Scripts()
        {
            return objects.Where(go => !go.destroyed && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(s => s.enabledField && s.awoken && !s.destroyed).ToList();
        }

        private static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var script in objects.Where(go => !go.destroyed && go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                foreach (var coroutine in script.coroutines.ToList())
                {
                    if (!coroutine.done && !script.destroyed && Time.frameCount > coroutine.frame && ready(coroutine)) Step(script, coroutine);
                }
                script.coroutines.RemoveAll(c => c.done);
            }
        }

        internal static void Step(MonoBehaviour script, Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || coroutine.done)
            {
                coroutine.done = true;
                script.coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitingFor = coroutine.routine.Current;
            coroutine.frame = Time.frameCount;
            var wait = coroutine.waitingFor as WaitForSeconds;
            // Anything yielded other than WaitForSeconds and WaitForFixedUpdate, a started
            // Coroutine among them, resumes on the next frame here, whereas Unity holds a routine
            // that yields a Coroutine until that one has finished.
            coroutine.resumeTime = wait != null ? Time.time + wait.seconds : Time.time;
        }

        internal static void Wake(Component component)
        {
            if (deferDepth > 0 || component.gameObject.isAsset || component.destroyed) return;
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabledField && !component.enableSent && component.gameObject.activeInHierarchy && !component.destroyed)
            {
                component.enableSent = true;
                Send(component, "OnEnable");
            }
        }

        internal static void SendDisable(Component component)
        {
            if (!component.enableSent) return;
            component.enableSent = false;
            Send(component, "OnDisable");
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (var component in go.components.ToList()) Wake(component);
            foreach (Transform child in go.transform) WakeTree(child.gameObject);
        }

        /// <summary>
        /// Deactivating stops the coroutines of the scripts, as the engine does.
        /// </summary>
        internal static void HierarchyChanged(GameObject go, bool active)
        {
            if (active)
            {
                WakeTree(go);
                return;
            }
            foreach (var component in go.components.ToList())
            {
                SendDisable(component);
                var script = component as MonoBehaviour;
                if (script != null) script.StopAllCoroutines();
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) HierarchyChanged(child.gameObject, false);
        }

        private static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                SendDisable(component);
                if (component.awoken) Send(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (var component in go.components.ToList())
            {
                SendDisable(component);
                var script = component as MonoBehaviour;
                if (script != null) script.StopAllCoroutines();
                if (component.awoken) Send(component, "OnDestroy");
                component.destroyed = true;
            }
            go.destroyed = true;
            go.transform.Detach();
            objects.Remove(go);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            methods[key] = found;
            return found;
        }

        private static void Send(Component component, string message)
        {
            var method = FindMethod(component.GetType(), message, 0);
            if (method != null) Invoke(component, method, null);
        }

        /// <summary>
        /// As the engine, an exception in a script is logged and the frame goes on.
        /// </summary>
        internal static void Invoke(Component component, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
