// Stand-in for Unity (UnityEngine): the player's part, done here on a console: boot, frames,
// coroutines, time, input, gizmos, and a text picture of the screen in place of a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 32; // a power of two, so that sums of steps stay exact
        static readonly List<Coroutine> Coroutines = new();
        static bool clickRequested;
        static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();
        static double lastFrame;
        public static bool RealTime; // each frame lasts its step of wall-clock time, as a player's does; tests leave it off

        // Calls game's [RuntimeInitializeOnLoadMethod] methods: BeforeSceneLoad ones, loadScene, then AfterSceneLoad ones.
        public static void Boot(Assembly game, Action loadScene)
        {
            var methods = game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null).ToLookup(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType);
            foreach (var m in methods[RuntimeInitializeLoadType.BeforeSceneLoad]) m.Invoke(null, null);
            loadScene?.Invoke();
            foreach (var m in methods[RuntimeInitializeLoadType.AfterSceneLoad]) m.Invoke(null, null);
        }

        // One frame: Start for the behaviours not yet started, Update, then the coroutines.
        public static void Frame()
        {
            while (RealTime && Clock.Elapsed.TotalSeconds < lastFrame + FrameTime) System.Threading.Thread.Sleep(1);
            lastFrame = Clock.Elapsed.TotalSeconds;
            (Input.clicked, clickRequested) = (clickRequested, false);
            Time.deltaTime = Time.unscaledDeltaTime = FrameTime;
            Time.time += FrameTime;
            var live = Object.FindObjectsOfType<Component>().Where(c => c.IsEnabled).ToList();
            foreach (var c in live.Where(c => !c.started)) { c.started = true; c.Send("Start"); }
            foreach (var c in live.Where(c => c.IsEnabled && c.gameObject.activeInHierarchy)) c.Send("Update");
            foreach (var routine in Coroutines.ToArray())
                if (!routine.done && routine.owner.gameObject.activeInHierarchy) routine.Tick();
            Coroutines.RemoveAll(c => c.done);
            Input.clicked = false;
        }

        public static void Run(float seconds) { for (float t = 0; t < seconds; t += FrameTime) Frame(); }
        public static void Click() => clickRequested = true; // mouse button 0 goes down in the next frame

        // Destroys every object, as loading a new empty scene would (for tests).
        public static void NewScene()
        {
            foreach (var root in GameObject.Roots.ToArray()) Object.Destroy(root);
            Coroutines.Clear();
        }

        public static void DrawGizmos()
        {
            Gizmos.Lines.Clear();
            foreach (var c in Object.FindObjectsOfType<Component>()) c.Send("OnDrawGizmos");
        }

        // The active objects as an indented tree, with their scales, anchors, positions, texts and alphas.
        public static string Screen()
        {
            var text = new StringBuilder();
            foreach (var root in GameObject.Roots) Draw(text, root, 0);
            return text.ToString();
        }

        static void Draw(StringBuilder text, GameObject g, int depth)
        {
            if (!g.activeSelf) return;
            var rect = (RectTransform)g.transform;
            text.Append(' ', depth * 2).Append(g.name);
            if (rect.localScale != new Vector3(1, 1, 1)) text.Append(" scale=" + Format(rect.localScale.x));
            if (rect.anchorMin != Vector2.zero) text.Append(" at " + Format(rect.anchorMin));
            if (rect.anchoredPosition != Vector2.zero) text.Append(" pos " + Format(rect.anchoredPosition));
            text.AppendLine(string.Concat(g.components.Select(c => c.Describe())));
            foreach (var child in rect.children) Draw(text, child.gameObject, depth + 1);
        }

        internal static string Format(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
        internal static string Format(Vector2 v) => "(" + Format(v.x) + ", " + Format(v.y) + ")";
        internal static Coroutine Start(Coroutine routine) { Coroutines.Add(routine); routine.Step(); return routine; }
        internal static void StopCoroutines(Component owner) => Coroutines.ForEach(c => c.done |= c.owner == owner);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // A running routine: null waits a frame, WaitForSeconds its time, a Coroutine its end.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly IEnumerator routine;
        float wait;
        Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) => (this.owner, this.routine) = (owner, routine);

        internal void Tick()
        {
            wait -= Time.deltaTime;
            if (wait <= 0 && (waitingFor == null || waitingFor.done)) Step();
        }

        internal void Step()
        {
            try { done |= !routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); done = true; }
            if (done) return;
            waitingFor = routine.Current as Coroutine;
            wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool clicked;
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
    }

    public static class Gizmos
    {
        public static readonly List<(Vector3 from, Vector3 to)> Lines = new(); // drawn since Host.DrawGizmos began
        public static void DrawLine(Vector3 from, Vector3 to) => Lines.Add((from, to));
    }
}
