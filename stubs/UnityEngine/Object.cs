// Stand-in for Unity (UnityEngine), not the engine itself: objects, components and their messages,
// found by name as Unity finds them, so that the game's scripts run on a console host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // Clones the GameObject tree of original with its components, as a root.
        public static T Instantiate<T>(T original) where T : Object
        {
            var component = original as Component;
            var source = component != null ? component.gameObject : original as GameObject;
            var copy = source.Clone(source.name + "(Clone)", null);
            return component == null ? copy as T : copy.components[source.components.IndexOf(component)] as T;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the target's root object when a new
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Destruction takes effect at once and no OnDestroy is sent, unlike Unity, which destroys
        /// after the current frame's update and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object target)
        {
            if (target is GameObject g)
            {
                GameObject.Change(g, () => g.Subtree(true).SelectMany(o => o.components.Append<Object>(o)).ToList().ForEach(o => o.destroyed = true));
                g.transform.Detach();
            }
            else if (target is Component c)
            {
                if (c.gameObject.activeInHierarchy) c.Deactivate();
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.Roots.ToArray().SelectMany(r => r.Subtree(false)).Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Roots = new();
        internal readonly List<Component> components = new();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every new object gets a RectTransform in this stub, unlike Unity, where new
            // GameObject gets a plain Transform.
            components.Add(new RectTransform { gameObject = this });
            Roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { if (active != value) Change(this, () => active = value); }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) component.Activate();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Subtree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();

        // This object and, depth first, the children below it whose own active flags are set (all with includeInactive).
        internal IEnumerable<GameObject> Subtree(bool includeInactive) =>
            transform.children.ToArray().Where(c => includeInactive || c.gameObject.active).SelectMany(c => c.gameObject.Subtree(includeInactive)).Prepend(this);

        // Runs change, then sends Awake, OnEnable and OnDisable to the components whose activeInHierarchy it turned.
        internal static void Change(GameObject root, Action change)
        {
            var before = root.Subtree(true).Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            foreach (var (g, was) in before.Where(x => x.g.activeInHierarchy != x.activeInHierarchy))
                foreach (var component in g.components.ToArray())
                    if (was) component.Deactivate(); else component.Activate();
        }

        internal GameObject Clone(string cloneName, Transform parent)
        {
            var copy = new GameObject(cloneName) { active = false };
            copy.transform.SetParent(parent, false);
            var (to, from) = ((RectTransform)copy.transform, (RectTransform)transform);
            (to.position, to.rotation, to.localScale) = (from.position, from.rotation, from.localScale);
            (to.anchorMin, to.anchorMax, to.anchoredPosition) = (from.anchorMin, from.anchorMax, from.anchoredPosition);
            foreach (var component in components.Skip(1))
            {
                // A shallow copy: fields referring to objects in the original tree still point at
                // them, unlike Unity's Instantiate, which redirects such references to the copies.
                var clone = (Component)component.MemberwiseCopy();
                (clone.gameObject, clone.awoken, clone.started) = (copy, false, false);
                copy.components.Add(clone);
            }
            foreach (var child in transform.children)
                child.gameObject.Clone(child.gameObject.name, copy.transform);
            copy.SetActive(active);
            return copy;
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> Messages = new();
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal virtual bool IsEnabled => true;
        internal virtual string Describe() => "";
        internal object MemberwiseCopy() => MemberwiseClone();

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (IsEnabled) Send("OnEnable");
        }

        internal void Deactivate()
        {
            if (IsEnabled) Send("OnDisable");
            Host.StopCoroutines(this);
        }

        // Calls the parameterless method of that name, public or not, as Unity sends a message; an exception is logged.
        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!Messages.TryGetValue(key, out var method))
                for (var type = key.Item1; method == null && type != typeof(Component); type = type.BaseType)
                    Messages[key] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            try { method?.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal override bool IsEnabled => m_enabled;
        internal override string Describe() => m_enabled ? "" : " [" + GetType().Name + " off]";

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs routine to its first yield at once; on an inactive object it refuses, as Unity does.
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            if (gameObject.activeInHierarchy) return Host.Start(new Coroutine(this, routine));
            Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
            return null;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        public Vector3 position;
        public Quaternion rotation = new(0, 0, 0, 1);
        public Vector3 localScale = new(1, 1, 1);
        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored and no position, rotation or scale is recomputed, unlike
        /// Unity, which uses it to keep either the world or the local placement.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays) => GameObject.Change(gameObject, () =>
        {
            Detach();
            parent = newParent;
            if (newParent == null) GameObject.Roots.Add(gameObject); else newParent.children.Add(this);
        });

        internal void Detach() { if (parent == null) GameObject.Roots.Remove(gameObject); else parent.children.Remove(this); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, anchoredPosition;
    }
}
