// Stand-in for the Unity engine's object model and frame loop: GameObjects with their components and
// transforms, the messages Unity sends to scripts (found by reflection, as Unity does), coroutines,
// and Host, the one entry the start uses to do the rest of Unity's part. No rendering or physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => id;

        /// <summary>
        /// Only GameObjects are queued for removal, so destroying a component does nothing here,
        /// while Unity removes that component from its object.
        /// </summary>
        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// The original is cast to GameObject, so passing a component throws here, while Unity
        /// clones the component's whole object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)(Object)Host.Clone((GameObject)(Object)original, parent);

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Equals is plain reference equality here, so a destroyed object's Equals(null) is false,
        /// while Unity's Equals treats a destroyed object as equal to null just as its == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy) Host.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Host.Activate(this, !was);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>The offset from the parent's position; no rotation or scale applies to it.</summary>
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Host.Activate(gameObject, !was);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour script && script.awoken && gameObject.activeInHierarchy)
                    Host.Send(script, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int frame;
        internal float resumeAt;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Host.Method(GetType(), methodName);
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Host.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName) => Host.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the engine (not Unity API): it registers the scenes, runs frames, sets the
    /// touches and the key of the next frame and sends OnApplicationPause. A frame is one
    /// FixedUpdate and one Update of Time.fixedDeltaTime.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<GameObject> toDestroy = new List<GameObject>();
        static List<Action> scenes = new List<Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static KeyCode nextKey;

        /// <summary>The labels drawn by the last OnGUI pass.</summary>
        public static readonly List<string> labels = new List<string>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitting { get; internal set; }

        public static void RegisterScenes(params Action[] builders)
        {
            scenes = builders.ToList();
            quitting = false;
        }

        public static void SetTouches(params Touch[] touches) => Input.touches = touches;

        public static void PressKey(KeyCode key) => nextKey = key;

        public static void Pause(bool pause) => Broadcast("OnApplicationPause", false, pause);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0 && !quitting; i--) Frame();
        }

        /// <summary>
        /// Runs one frame. The host's input (taps, the sticks' handlers) runs at the start of the
        /// Update phase, where Unity's EventSystem sends it.
        /// </summary>
        public static void Frame(Action input = null)
        {
            frame++;
            Time.time = frame * Time.fixedDeltaTime;
            Input.key = nextKey;
            nextKey = KeyCode.None;
            StartPending();
            Broadcast("FixedUpdate", true);
            input?.Invoke();
            StartPending();
            Broadcast("Update", true);
            foreach (var c in coroutines.ToArray())
                if (c.frame < frame && c.resumeAt <= Time.time && coroutines.Contains(c)) Step(c);
            DG.Tweening.Tweener.StepAll(Time.deltaTime);
            Broadcast("LateUpdate", true);
            labels.Clear();
            Broadcast("OnGUI", true);
            Input.key = KeyCode.None;
            foreach (var go in toDestroy.ToArray()) Remove(go);
            toDestroy.Clear();
        }

        internal static void LoadScene(int index)
        {
            foreach (var go in objects.Where(o => o.transform.parent is null).ToArray()) Remove(go);
            objects.Clear();
            scripts.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            DG.Tweening.Tweener.running.Clear();
            scenes[index]();
        }

        static void StartPending()
        {
            MonoBehaviour[] pending;
            while ((pending = scripts.Where(s => !s.started && Live(s)).ToArray()).Length > 0)
            {
                foreach (var script in pending)
                {
                    if (script.started || !Live(script)) continue;
                    script.started = true;
                    Send(script, "Start");
                }
            }
        }

        static bool Live(MonoBehaviour s) => !s.destroyed && s.enabled && s.gameObject.activeInHierarchy;

        static void Broadcast(string message, bool startedOnly, params object[] args)
        {
            foreach (var script in scripts.ToArray())
                if (Live(script) && (script.started || !startedOnly)) Send(script, message, args);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message if the script has it; an exception is printed and the frame goes on.</summary>
        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var method = Method(script.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Wake(Component component)
        {
            if (component is not MonoBehaviour script || component.destroyed) return;
            if (!script.awoken)
            {
                script.awoken = true;
                scripts.Add(script);
                Send(script, "Awake");
            }
            if (script.enabled && script.gameObject.activeInHierarchy) Send(script, "OnEnable");
        }

        /// <summary>Wakes or disables a hierarchy that became active or inactive; children wake first.</summary>
        internal static void Activate(GameObject go, bool active)
        {
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject, active);
            foreach (var component in go.components.ToArray())
            {
                if (active) Wake(component);
                else if (component is MonoBehaviour script && script.awoken)
                {
                    coroutines.RemoveAll(c => c.owner == script);
                    if (script.enabled) Send(script, "OnDisable");
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go) toDestroy.Add(go);
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Activate(go, false);
            go.transform.parent?.children.Remove(go.transform);
            // No OnDestroy message is sent to the removed scripts, while Unity sends OnDestroy to
            // each awoken script of a destroyed object.
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = go.transform.destroyed = true;
            objects.Remove(go);
            foreach (var component in go.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour script) scripts.Remove(script);
            }
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Copies a GameObject with its children and components; fields are copied as they are.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            // The copy keeps the original's name, while Unity appends (Clone) to a copy's name.
            var copy = new GameObject(original.name) { activeSelf = false };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components)
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // references to objects in the original's hierarchy keep pointing at the
                // originals; Unity copies only serialized fields and points references inside the
                // copied hierarchy at the copies.
                var c = (Component)component.Copy();
                c.gameObject = copy;
                c.destroyed = false;
                if (c is MonoBehaviour script) script.awoken = script.started = false;
                copy.components.Add(c);
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform);
            copy.transform.SetParent(parent, false);
            copy.SetActive(original.activeSelf);
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext())
                {
                    c.frame = frame;
                    // Anything but WaitForSeconds, including null and WaitForEndOfFrame, resumes
                    // in the next frame's coroutine pass after Update; in Unity, WaitForEndOfFrame
                    // resumes at the end of the same frame, after rendering.
                    c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            coroutines.Remove(c);
        }
    }
}
