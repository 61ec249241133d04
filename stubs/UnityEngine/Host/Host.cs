// The host's side of the Unity engine stand-in: scenes, prefabs, the frame loop, input by path and the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Time = UnityEngine.Time;

namespace UnityHost
{
    public static class Host
    {
        static float _fixedStep;
        static readonly System.Diagnostics.Stopwatch _frameClock = new System.Diagnostics.Stopwatch();

        /// <summary>Runs each frame after Update, Invoke and coroutines, before LateUpdate (for tween runners).</summary>
        public static event Action FrameUpdated;
        /// <summary>Raised at the end of TearDown, so stand-ins can drop their own state.</summary>
        public static event Action TornDown;

        public static string PersistentDataPath { get => Application._dataPath; set { Application._dataPath = value; PlayerPrefs.Forget(); } }
        public static string Version { get => Application.version; set => Application.version = value; }
        public static TextWriter Log { get => UnityEngine.Debug._out; set => UnityEngine.Debug._out = value; }
        public static IReadOnlyList<Exception> Exceptions { get { lock (UnityEngine.Debug._exceptions) return UnityEngine.Debug._exceptions.ToArray(); } }
        public static bool QuitRequested => Application._quit;
        public static string ActiveScene => Engine.ActiveScene;
        public static IReadOnlyList<GameObject> Roots => Engine.Roots.ToArray();
        public static int FixedFrameSleepMs { get; set; } = 1;

        public static void RegisterScene(string name, Action build)
        {
            if (!Engine.Scenes.ContainsKey(name)) Engine.SceneOrder.Add(name);
            Engine.Scenes[name] = build;
        }

        /// <summary>The factory runs once, on the first Resources.Load of the path; a GameObject it makes is a prefab (never woken, wired).</summary>
        public static void RegisterPrefab(string path, Func<UnityEngine.Object> factory) => Resources.Factories[path.Replace('\\', '/')] = factory;
        /// <summary>Takes a built object out of the scene as the prefab at path. Messages it already got stay run, so prefer the factory.</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { Engine.MakeAsset(prefab); RegisterPrefab(path, () => prefab); }

        /// <summary>Builds objects into the running scene like a scene builder: messages held, then wired and woken.</summary>
        public static void Build(Action build) => Engine.Build(build);
        public static void Wire(GameObject root) { Wiring.Wire(root); Engine.Refresh(root); }

        /// <summary>Loads at once: destroys every object not kept by DontDestroyOnLoad, then runs the scene's builder like Build.</summary>
        public static void LoadScene(string name) => Engine.LoadSceneNow(name);

        /// <summary>Clock mode for the player (the default): a frame takes 1/targetFrameRate s (60 unset) of real time; deltaTime is the real time since the last frame.</summary>
        public static void UseRealTime() { _fixedStep = 0; Time._useVirtualReal = false; }
        /// <summary>Clock mode for tests: every frame advances the clock by secondsPerFrame (realtimeSinceStartup too) and sleeps FixedFrameSleepMs of real time, so sockets and downloads progress.</summary>
        public static void UseFixedStep(float secondsPerFrame = 1f / 60f) { _fixedStep = secondsPerFrame; Time._useVirtualReal = true; }

        /// <summary>One frame: a pending scene load, Start, FixedUpdate steps, Update, Invoke, coroutines, FrameUpdated, LateUpdate, then the Destroy queue.</summary>
        public static void Frame()
        {
            float dt;
            if (_fixedStep > 0)
            {
                dt = _fixedStep;
                if (FixedFrameSleepMs > 0) Thread.Sleep(FixedFrameSleepMs);
            }
            else
            {
                double frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
                if (_frameClock.IsRunning)
                {
                    var wait = frame - _frameClock.Elapsed.TotalSeconds;
                    if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                    dt = (float)Math.Min(_frameClock.Elapsed.TotalSeconds, 1.0 / 3);
                }
                else dt = (float)frame;
                _frameClock.Restart();
            }
            Time.Advance(dt);
            if (Engine.PendingScene != null) Engine.LoadSceneNow(Engine.PendingScene);
            Engine.RunStarts();
            while (Time._fixedTime + Time.fixedDeltaTime <= Time._time)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixed = true;
                try { Engine.RunStarts(); Engine.SendAll("FixedUpdate"); }
                finally { Time._inFixed = false; }
            }
            Engine.RunStarts();
            Engine.SendAll("Update");
            Scheduler.TickInvokes();
            Scheduler.Tick();
            try { FrameUpdated?.Invoke(); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
            Engine.SendAll("LateUpdate");
            Engine.ProcessDestroys();
        }

        /// <summary>Runs frames until the given seconds of unscaled game time have passed or the program quits.</summary>
        public static void Run(float seconds) => RunUntil(() => false, seconds);

        /// <summary>Runs frames until the condition holds (true) or timeLimit unscaled seconds pass or the program quits (false).</summary>
        public static bool RunUntil(Func<bool> condition, float timeLimit)
        {
            float end = Time._unscaledTime + timeLimit;
            while (true)
            {
                if (condition()) return true;
                if (Time._unscaledTime >= end || QuitRequested) return false;
                Frame();
            }
        }

        /// <summary>The object at a "/"-separated path of names from a root (scene or DontDestroyOnLoad), active ones first;
        /// "name#k" picks the k-th of the siblings sharing that name, as Screen writes it.</summary>
        public static GameObject Find(string path) => Find(Engine.Roots.ToArray(), path.Trim('/').Split('/'), 0);

        static GameObject Find(IList<GameObject> level, string[] parts, int i)
        {
            if (i == parts.Length) return level.Count > 0 ? level[0] : null;
            string name = parts[i];
            int hash = name.LastIndexOf('#'), k = 0;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash); else k = 0;
            var named = level.Where(g => g.name == name).ToList();
            if (k > 0) named = named.Count >= k ? new List<GameObject> { named[k - 1] } : new List<GameObject>();
            foreach (var g in named.OrderBy(g => g.activeSelf ? 0 : 1))
            {
                if (i == parts.Length - 1) return g;
                if (Find(g.transform._children.Select(t => t.gameObject).ToList(), parts, i + 1) is GameObject found) return found;
            }
            return null;
        }

        static string Step(IList<GameObject> level, GameObject go)
        {
            int same = 0;
            foreach (var g in level) { if (ReferenceEquals(g, go)) break; if (g.name == go.name) same++; }
            return same == 0 ? go.name : go.name + "#" + (same + 1);
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.gameObject.name);
            return string.Join("/", names);
        }

        /// <summary>Delivers pointer down, up and click (each to the nearest object up the path that handles it).
        /// False when the object is missing, inactive, behind a CanvasGroup that blocks no raycasts, or nothing handles it.</summary>
        public static bool Click(string path)
        {
            var go = Find(path);
            if (go == null || !go.activeInHierarchy || !Hittable(go)) return false;
            var data = new PointerEventData(null);
            bool any = Deliver<IPointerDownHandler>(go, true, h => h.OnPointerDown(data));
            any |= Deliver<IPointerUpHandler>(go, true, h => h.OnPointerUp(data));
            any |= Deliver<IPointerClickHandler>(go, true, h => h.OnPointerClick(data));
            return any;
        }

        /// <summary>Types into the InputField at path (or below it): presses it, sets the text (onValueChanged), then ends the edit (onEndEdit) and submits.</summary>
        public static bool Type(string path, string text)
        {
            var go = Find(path);
            var field = go == null ? null : go.GetComponentInChildren<InputField>();
            if (field == null || !Hittable(go) || !field.CanUse) return false;
            var data = new PointerEventData(null);
            Deliver<IPointerDownHandler>(go, true, h => h.OnPointerDown(data));
            Deliver<IPointerUpHandler>(go, true, h => h.OnPointerUp(data));
            Deliver<IPointerClickHandler>(go, true, h => h.OnPointerClick(data));
            field.text = text;
            field.EndEdit();
            Deliver<ISubmitHandler>(field.gameObject, false, h => h.OnSubmit(data));
            return true;
        }

        static bool Hittable(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.blocksRaycasts) return false;
            return true;
        }

        static bool Deliver<T>(GameObject go, bool bubble, Action<T> call) where T : class
        {
            for (var t = go.transform; t != null; t = bubble ? t.parent : null)
            {
                var handlers = t.gameObject._components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToArray();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers)
                    try { call(h as T); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
                return true;
            }
            return false;
        }

        /// <summary>The screen as text: one line per visible object that shows something, in hierarchy order:
        /// "path: text" (Text with text), "path [input]: text", "path [toggle]: on|off", "path [slider]: value", "path [image]: sprite name", "path [click]" (or "[blocked]" under a CanvasGroup that blocks no raycasts);
        /// a later sibling sharing its name shows as "name#2", "name#3"...</summary>
        public static List<string> Screen()
        {
            var lines = new List<string>();
            var roots = Engine.Roots.ToArray();
            foreach (var root in roots) Show(root, Step(roots, root), lines);
            return lines;
        }

        static void Show(GameObject go, string path, List<string> lines)
        {
            if (!go.activeSelf || (go.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && g.alpha <= 0)) return;
            bool shown = false;
            foreach (var c in go._components)
            {
                if (c is Behaviour b && !b.enabled) continue;
                string line = c switch
                {
                    InputField f => path + " [input]: " + f.text,
                    Toggle tg => path + " [toggle]: " + (tg.isOn ? "on" : "off"),
                    Slider s => path + " [slider]: " + s.value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Text t when t.text.Length > 0 => path + ": " + t.text,
                    _ => null
                };
                if (line != null) { lines.Add(line.Replace("\r", "").Replace("\n", "\\n")); shown = true; }
            }
            if (go.GetComponent<Image>() is Image im && im.enabled && im.sprite != null && !string.IsNullOrEmpty(im.sprite.name))
                lines.Add(path + " [image]: " + im.sprite.name);
            if (!shown && go._components.Any(c => (c is IPointerClickHandler || c is IPointerDownHandler) && (!(c is Behaviour b) || b.enabled)))
                lines.Add(path + (Hittable(go) ? " [click]" : " [blocked]"));
            var children = go.transform._children.Select(t => t.gameObject).ToArray();
            foreach (var c in children) Show(c, path + "/" + Step(children, c), lines);
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run), forgets scenes, prefabs, resources, coroutines,
        /// invokes, the clock (back to real time) and engine settings, so the program can start afresh. The data folder and its
        /// PlayerPrefs file stay.</summary>
        public static void TearDown()
        {
            Engine.Reset();
            Resources.Reset();
            Time.Reset();
            UnityEngine.Random.Reset();
            PlayerPrefs.Forget();
            Application._quit = false;
            Application.runInBackground = false;
            Application.targetFrameRate = -1;
            QualitySettings.vSyncCount = 1;
            UnityEngine.Screen.SetResolution(720, 1280, true);
            UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
            lock (UnityEngine.Debug._exceptions) UnityEngine.Debug._exceptions.Clear();
            UseRealTime();
            _frameClock.Reset();
            TornDown?.Invoke();
        }
    }
}
