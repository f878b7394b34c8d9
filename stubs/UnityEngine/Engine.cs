// Stand-in for the Unity engine (UnityEngine): the frame loop (Engine, used by the example and tests), input, screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> collect;
        static List<(Object o, float due)> doomed = new List<(Object, float)>();

        public static bool QuitRequested;
        public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "GameData");
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        internal static void Created(GameObject g)
        {
            if (collect != null) collect.Add(g);
            else { g.live = true; objects.Add(g); }
        }

        static List<GameObject> Collecting(Action build)
        {
            var outer = collect;
            collect = new List<GameObject>();
            try { build(); return collect; }
            finally { collect = outer; }
        }

        static void Go(List<GameObject> got)
        {
            if (collect != null) { collect.AddRange(got); return; }
            foreach (var g in got) { g.live = true; objects.Add(g); }
            Wake(got);
        }

        internal static void WakeTree(GameObject g) { var l = new List<GameObject>(); g.Collect(l); Wake(l); }

        static void Wake(List<GameObject> gs)
        {
            foreach (var m in gs.SelectMany(g => g.comps).OfType<MonoBehaviour>().Where(m => !m.awoken).OrderBy(m => m.id).ToList())
                if (!m.awoken && !m.destroyed && m.go.live && m.go.activeInHierarchy) { m.awoken = true; m.Call("Awake"); }
        }

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject g = null;
            Collecting(() => { g = new GameObject(name) { builder = build }; build(g); });
            return g;
        }

        internal static GameObject Clone(GameObject p, Vector3? pos, Quaternion rot)
        {
            GameObject g = null;
            var got = Collecting(() =>
            {
                g = new GameObject(p.name) { builder = p.builder };
                p.builder(g);
                if (pos.HasValue) { g.transform.position = pos.Value; g.transform.rotation = rot; }
            });
            Go(got);
            return g;
        }

        public static void AddResource(string path, Object obj) => Resources.reg[path] = obj;
        public static void Load(Action build) => Go(Collecting(build));

        internal static void Destroy(Object o, float t)
        {
            if (o is null || o.destroyed) return;
            doomed.Add((o, Time.time + t));
        }

        static void Kill(Object o)
        {
            if (o.destroyed || o.dying) return;
            o.dying = true;
            if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) mb.Call("OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
                return;
            }
            var all = new List<GameObject>();
            ((GameObject)o).Collect(all);
            foreach (var g in all) g.dying = true;
            foreach (var m in all.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList())
                if (m.awoken) m.Call("OnDestroy");
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var k in g.comps) k.destroyed = true;
                objects.Remove(g);
            }
            ((GameObject)o).tr.p?.kids.Remove(((GameObject)o).tr);
        }

        static List<T> All<T>() => objects.SelectMany(g => g.comps).OfType<T>().ToList();

        /// <summary>
        /// Each step calls only Start and Update on behaviours, with no FixedUpdate or LateUpdate
        /// as in Unity. It also checks triggers after Update, whereas Unity's physics step and its
        /// trigger messages come before Update.
        /// </summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            foreach (var m in All<MonoBehaviour>())
                if (m.awoken && !m.started && !m.destroyed && m.go.activeInHierarchy) { m.started = true; m.Call("Start"); }
            foreach (var m in All<MonoBehaviour>())
                if (m.started && !m.destroyed && m.go.activeInHierarchy) m.Call("Update");
            Physics.Triggers();
            foreach (var a in All<Animator>())
                if (!a.destroyed && a.go.activeInHierarchy) a.Advance(dt);
            DG.Tweening.DOTween.Step(dt);
            float end = Time.time + dt + 1e-4f;
            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].due <= end) { var o = doomed[i].o; doomed.RemoveAt(i--); Kill(o); }
            Input.down.Clear();
            Time.time += dt;
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--) Step(dt);
        }

        public static void Hold(KeyCode k) => Input.held.Add(k);
        public static void Release(KeyCode k) => Input.held.Remove(k);
        public static void Press(KeyCode k) => Input.down.Add(k);
        public static void SetScreen(int w, int h) { Screen.width = w; Screen.height = h; }

        public static void Reset()
        {
            collect = null;
            foreach (var g in objects.ToArray()) Kill(g);
            objects.Clear();
            doomed.Clear();
            Physics.touching.Clear();
            DG.Tweening.DOTween.Clear();
            Resources.reg.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            QuitRequested = false;
        }
    }

    /// <summary>
    /// This KeyCode has only these keys, unlike Unity's full key list.
    /// </summary>
    public enum KeyCode { W, A, S, D, J, U, I, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode k) => held.Contains(k) || down.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        /// <summary>
        /// mousePosition is always the zero vector here, unlike Unity, which reports the pointer's
        /// position in pixels.
        /// </summary>
        public static Vector3 mousePosition => new Vector3();
    }

    public static class Screen
    {
        /// <summary>
        /// The screen stays 640 by 1136 unless Engine.SetScreen changes it, while Unity reports the
        /// real display size.
        /// </summary>
        public static int width { get; internal set; } = 640;
        public static int height { get; internal set; } = 1136;
    }
}
