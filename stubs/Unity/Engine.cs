// Stands in for the Unity engine core: Object, GameObject, Component, MonoBehaviour, Transform, coroutines, Resources, SceneManager, plus the host API StandIn (frame loop, blank scene objects, prefabs, input).
#pragma warning disable SYSLIB0050 // Unity's serialization rules use [Serializable] and [NonSerialized]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null.</summary>
    public class Object
    {
        [NonSerialized] internal bool _dead;
        [NonSerialized] string _name = string.Empty;

        /// <summary>The object's name (a component answers its GameObject's name).</summary>
        public virtual string name { get { return _name; } set { _name = value; } }

        internal virtual bool IsDead => _dead;

        static bool IsNull(Object o) => o is null || o.IsDead;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDead;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object CloneAsset() => (Object)MemberwiseClone();

        /// <summary>Destroys the object at the end of the current (or next) frame.</summary>
        public static void Destroy(Object obj) => StandIn.QueueDestroy(obj);

        /// <summary>Keeps a root GameObject when SceneManager.LoadScene replaces the scene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?._go;
            if (go is null) return;
            if (go._transform._parent is null) go._keep = true;
            else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        /// <summary>Clones the object (a GameObject with its whole hierarchy).</summary>
        public static T Instantiate<T>(T original) where T : Object => StandIn.Clone(original, null, false);

        /// <summary>Clones the object under parent, keeping its local position.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => StandIn.Clone(original, parent, true);

        /// <summary>The first object of type T on an active GameObject.</summary>
        public static T FindObjectOfType<T>() where T : Object => StandIn.FindAll<T>(true).FirstOrDefault();

        /// <summary>Every object of type T on active GameObjects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => StandIn.FindAll<T>(true).ToArray();
    }

    /// <summary>An object in the scene: name, active flag, components and a transform.</summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal readonly RectTransform _transform;
        [NonSerialized] internal bool _activeSelf = true, _wasActive, _keep, _asset;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, while Unity gives a plain Transform to
            // objects that are not UI objects, so a type check against RectTransform succeeds here
            // where it would fail in Unity.
            _transform = new RectTransform();
            Attach(_transform);
            StandIn.Objects.Add(this);
            _wasActive = true;
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_dead || !_activeSelf) return false;
                Transform p = _transform._parent;
                return p is null ? !_asset : p._go.activeInHierarchy;
            }
        }

        /// <summary>Activates or deactivates the object; OnEnable/OnDisable (and Awake once) follow.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            StandIn.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c._go = this;
            _components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (!c._dead && c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() => StandIn.InChildren<T>(this);

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; !(t is null); t = t._parent)
            {
                T c = t._go.GetComponent<T>();
                if (!(c is null)) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component; on an active object its Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b) StandIn.UpdateBehaviour(b);
            else if (c is ParticleSystem ps && _wasActive) ps.Activated();
            return c;
        }

        /// <summary>The first active object with this name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in StandIn.Objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    /// <summary>Base of everything attached to a GameObject.</summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go?._transform;
        public override string name { get { return _go.name; } set { _go.name = value; } }
        internal override bool IsDead => _dead || _go is null || _go._dead;

        public T GetComponent<T>() => _go.GetComponent<T>();
        public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b) StandIn.UpdateBehaviour(b);
            }
        }
    }

    /// <summary>Base of the scripts. Messages (Awake, OnEnable, Start, Update ...) are found by reflection.</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _on, _started, _startQueued;

        /// <summary>Runs the routine to its first yield, then on later frames as its yields say.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            StandIn.Coroutines.Add(co);
            co.Step();
            return co;
        }

        /// <summary>Stops the coroutine started with this very enumerator (matched by reference).</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in StandIn.Coroutines)
                if (co._owner == this && ReferenceEquals(co._routine, routine)) co._done = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Position, rotation and scale in the hierarchy (translation composes, rotation adds Euler angles).</summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Vector3 _localScale = Vector3.one;
        internal Quaternion _localRotation = Quaternion.identity;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

        public Vector3 position
        {
            // World position is only the sum of local positions up the chain, so parent rotation
            // and scale are ignored, unlike Unity, which rotates and scales the local offset by
            // the parent. With a parent at (1,0,0) rotated 90 degrees and a child at local
            // (1,0,0), this gives (2,0,0), where Unity gives a point off the x axis.
            get { return _parent is null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent is null ? value : value - _parent.position; }
        }

        public Quaternion rotation
        {
            // World rotation adds the Euler angles of parent and child and rebuilds a quaternion,
            // unlike Unity, which multiplies the quaternions. The two agree for turns about a
            // single axis but can differ when the turns mix axes.
            get { return _parent is null ? _localRotation : Quaternion.Euler(_parent.rotation.eulerAngles + _localRotation.eulerAngles); }
            set { _localRotation = _parent is null ? value : Quaternion.Euler(value.eulerAngles - _parent.rotation.eulerAngles); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>Moves under p; worldPositionStays keeps the world position, else the local one.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position;
            Quaternion wr = rotation;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
            }
            StandIn.Refresh(_go);
        }

        /// <summary>The child with this name (a path "a/b" walks down), active or not.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t._children.FirstOrDefault(c => !c.IsDead && c._go.name == part);
                if (t is null) return null;
            }
            return t;
        }
    }

    /// <summary>The transform of every GameObject here; anchoredPosition is the local x/y.</summary>
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only the local x and y are read and written here, with no anchors or pivot taken into
        /// account, unlike Unity, where anchoredPosition is measured from the anchor reference
        /// point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }
    }

    /// <summary>Base of the values a coroutine yields.</summary>
    public class YieldInstruction { }

    /// <summary>Resumes the coroutine once this many simulated seconds have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    /// <summary>Resumes the coroutine at the end of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Resumes the coroutine on the first frame the predicate is true.</summary>
    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
    }

    /// <summary>Result of Resources.UnloadUnusedAssets; done at once.</summary>
    public class AsyncOperation : YieldInstruction { }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal const int Next = 0, Seconds = 1, Until = 2, EndOfFrame = 3;
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal bool _done;
        internal int _kind, _frame;
        internal double _until;
        internal Func<bool> _predicate;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        internal void Step()
        {
            bool more;
            // An exception thrown by the routine marks the coroutine done and then leaves Step, so
            // it reaches StartCoroutine's caller or escapes StandIn.Frame. Unity instead logs the
            // exception and stops only that coroutine, and the frame goes on.
            try { more = _routine.MoveNext(); }
            catch { _done = true; throw; }
            if (!more) _done = true;
            if (_done) return;
            // yield null, 0 or anything else: next frame
            _kind = Next;
            _frame = StandIn.FrameNo + 1;
            switch (_routine.Current)
            {
                case WaitForSeconds w:
                    _kind = Seconds;
                    _until = StandIn.Clock + w._seconds;
                    break;
                case WaitUntil u:
                    _kind = Until;
                    _predicate = u._predicate;
                    break;
                case WaitForEndOfFrame _:
                    _kind = EndOfFrame;
                    if (StandIn.InFrame && !StandIn.InEndOfFrame) _frame = StandIn.FrameNo;
                    break;
            }
        }
    }

    /// <summary>Assets by path: a registered prefab, or a blank placeholder.</summary>
    public class Resources
    {
        /// <summary>
        /// A path with no registered prefab gives a blank placeholder, cached per type and path,
        /// for GameObject and for concrete types that are not components. Unity returns null for a
        /// path that is not found, so code that checks for a missing asset sees one here.
        /// </summary>
        public static T Load<T>(string path) where T : Object => StandIn.LoadAsset<T>(path);

        /// <summary>Drops the cached blank placeholders.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            // Clears the placeholder cache at once, and the returned operation carries no progress
            // or completion state, unlike Unity's, which unloads asynchronously and reports isDone
            // and progress.
            StandIn.Assets.Clear();
            return new AsyncOperation();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, unlike Unity's HeaderAttribute, which keeps it in a public
        /// header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// The stand-in's own host API (not Unity's): the frame loop, blank scene objects, prefabs,
    /// tickers, animation events and input, for tests and the start.
    /// </summary>
    public static class StandIn
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<ParticleSystem> Particles = new List<ParticleSystem>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<Action<float>> _tickers = new List<Action<float>>();
        static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        static readonly List<(double time, GameObject go, string method)> _dueEvents = new List<(double, GameObject, string)>();
        static readonly List<string> _labels = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int FrameNo;
        internal static double Clock;
        internal static bool InFrame, InEndOfFrame;

        /// <summary>SystemInfo.deviceUniqueIdentifier.</summary>
        public static string DeviceId { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>Raised at the end of Reset, so plug-in stand-ins (DOTween, AudioController) clear their state.</summary>
        public static event Action OnReset;

        /// <summary>The texts GUI.Label drew in the last frame's OnGUI pass.</summary>
        public static IReadOnlyList<string> GuiLabels => _labels;

        /// <summary>Destroys every object and clears scenes, PlayerPrefs, prefabs, input, tickers and the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go._dead = true;
                foreach (Component c in go._components) c._dead = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            Particles.Clear();
            Assets.Clear();
            _startQueue.Clear();
            _destroyQueue.Clear();
            _tickers.Clear();
            _prefabs.Clear();
            _dueEvents.Clear();
            _labels.Clear();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager._active = string.Empty;
            FrameNo = 0;
            Clock = 0;
            Time.deltaTime = 0;
            Time.time = 0;
            Application.targetFrameRate = -1;
            OnReset?.Invoke();
        }

        /// <summary>
        /// One frame: advance the clock, run pending Start, Update, coroutines, animation events,
        /// tickers and particles, destroys, OnGUI, then WaitForEndOfFrame and the last destroys.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            if (InFrame) throw new InvalidOperationException("StandIn.Frame is not re-entrant.");
            InFrame = true;
            try
            {
                FrameNo++;
                Clock += deltaTime;
                Time.deltaTime = deltaTime;
                Time.time = (float)Clock;
                Input.BeginFrame();
                RunStarts();
                foreach (MonoBehaviour b in LiveBehaviours())
                    if (b._started) Send(b, "Update");
                RunCoroutines(false);
                RunAnimationEvents();
                foreach (Action<float> tick in _tickers.ToArray()) tick(deltaTime);
                foreach (ParticleSystem ps in Particles.ToArray()) ps.Tick(deltaTime);
                ProcessDestroys();
                _labels.Clear();
                foreach (MonoBehaviour b in LiveBehaviours())
                    if (b._started) Send(b, "OnGUI");
                InEndOfFrame = true;
                RunCoroutines(true);
                ProcessDestroys();
            }
            finally
            {
                InEndOfFrame = false;
                InFrame = false;
                Input.EndFrame();
            }
        }

        /// <summary>count frames.</summary>
        public static void Frames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        /// <summary>Frames until done() (checked before each frame); false if maxFrames ran out.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 3000, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame(deltaTime);
                Thread.Sleep(1);
            }
            return done();
        }

        /// <summary>
        /// The blank-scene-objects call: an active root GameObject with T, whose unset serialized
        /// references get blank objects (children named after the fields), recursively for the
        /// scripts it creates. A script type that already lives in the world is reused.
        /// </summary>
        public static T CreateSceneObject<T>(string name = null) where T : MonoBehaviour
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go._activeSelf = false;
            go._wasActive = false;
            var root = (T)go.AddComponent(typeof(T));
            Fill(root);
            go.SetActive(true);
            return root;
        }

        /// <summary>Resources.Load&lt;GameObject&gt;(path) answers this prefab; it leaves the scene and becomes an asset.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab._transform.SetParent(null, false);
            prefab._asset = true;
            Refresh(prefab);
            _prefabs[path] = prefab;
        }

        /// <summary>Called every frame with deltaTime.</summary>
        public static void AddTicker(Action<float> tick) => _tickers.Add(tick);

        /// <summary>When SetTrigger(trigger) runs, method is called on the animator's GameObject after delay simulated seconds (clones keep it).</summary>
        public static void SetAnimationEvent(Animator animator, string trigger, string method, float delay)
            => animator._events.Add(new Animator.ClipEvent { trigger = trigger, method = method, delay = delay });

        /// <summary>Input for the next frame only.</summary>
        public static void PressKey(KeyCode key) => Input._nextKeys.Add(key);
        public static void MouseDown(int button) => Input._nextDown.Add(button);
        public static void MouseUp(int button) => Input._nextUp.Add(button);
        public static void Touch(TouchPhase phase) => Input._nextTouches.Add(new Touch { phase = phase });

        // ---- the engine's workings ----

        internal static void AnimationTriggered(Animator a, string trigger)
        {
            foreach (Animator.ClipEvent e in a._events)
                if (e.trigger == trigger) _dueEvents.Add((Clock + e.delay, a._go, e.method));
        }

        internal static void DrawLabel(string text) => _labels.Add(text);

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go._wasActive) continue;
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour b && b._on && !b.IsDead) yield return b;
            }
        }

        static MethodInfo Message(Type type, string name)
        {
            if (_messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            _messages[(type, name)] = m;
            return m;
        }

        internal static bool Has(MonoBehaviour b, string name) => Message(b.GetType(), name) != null;

        internal static object Send(MonoBehaviour b, string name)
        {
            MethodInfo m = Message(b.GetType(), name);
            return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Refresh(GameObject go)
        {
            if (go._dead) return;
            bool now = go.activeInHierarchy;
            if (now == go._wasActive) return;
            go._wasActive = now;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour b) UpdateBehaviour(b);
                else if (c is ParticleSystem ps && now && !c._dead) ps.Activated();
            }
            foreach (Transform child in go._transform._children.ToArray()) Refresh(child._go);
        }

        /// <summary>Brings one script in line with its object's state: Awake once, OnEnable/OnDisable, Start queued.</summary>
        internal static void UpdateBehaviour(MonoBehaviour b)
        {
            GameObject go = b._go;
            if (b.IsDead) return;
            if (go._wasActive && !b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
                if (b.IsDead) return;
            }
            bool on = go._wasActive && b.enabled;
            if (!go._wasActive)
                foreach (Coroutine co in Coroutines)
                    if (co._owner == b) co._done = true;
            if (on == b._on) return;
            b._on = on;
            if (!on)
            {
                Send(b, "OnDisable");
                return;
            }
            Send(b, "OnEnable");
            if (!b._started && !b._startQueued)
            {
                b._startQueued = true;
                _startQueue.Add(b);
            }
        }

        static void RunStarts()
        {
            while (true)
            {
                _startQueue.RemoveAll(x => x.IsDead);
                MonoBehaviour b = _startQueue.FirstOrDefault(x => x._on);
                if (b is null) return;
                _startQueue.Remove(b);
                b._startQueued = false;
                b._started = true;
                if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co._done) continue;
                if (co._owner.IsDead) { co._done = true; continue; }
                if ((co._kind == Coroutine.EndOfFrame) != endOfFrame || FrameNo < co._frame) continue;
                if (co._kind == Coroutine.Seconds && Clock + 1e-5 < co._until) continue;
                if (co._kind == Coroutine.Until && !co._predicate()) continue;
                co.Step();
            }
            Coroutines.RemoveAll(c => c._done);
        }

        static void RunAnimationEvents()
        {
            foreach (var e in _dueEvents.ToArray())
            {
                if (Clock + 1e-5 < e.time) continue;
                _dueEvents.Remove(e);
                if (!e.go.activeInHierarchy) continue;
                bool received = false;
                foreach (Component c in e.go._components.ToArray())
                    if (c is MonoBehaviour b && !b.IsDead && Has(b, e.method))
                    {
                        received = true;
                        Send(b, e.method);
                    }
                if (!received) Debug.LogWarning("AnimationEvent '" + e.method + "' has no receiver on " + e.go.name);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.IsDead || _destroyQueue.Contains(obj)) return;
            _destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (_destroyQueue.Count > 0)
            {
                Object[] batch = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.IsDead) return;
            if (o is GameObject go)
            {
                go._activeSelf = false;
                Refresh(go);
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
                Kill(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b._on)
                {
                    b._on = false;
                    Send(b, "OnDisable");
                }
                // Destroying a single script sends it OnDisable but never OnDestroy, unlike Unity,
                // which calls OnDestroy on a destroyed component that has been awoken. OnDestroy
                // reaches scripts here only when their whole GameObject is destroyed, through
                // Kill.
                c._go._components.Remove(c);
                c._dead = true;
            }
            else if (!(o is Component)) o._dead = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go._transform._children.ToArray()) Kill(child._go);
            foreach (Component c in go._components)
            {
                if (c is MonoBehaviour b && b._awoken) Send(b, "OnDestroy");
                c._dead = true;
            }
            go._dead = true;
            Objects.Remove(go);
        }

        static bool InScene(GameObject go)
        {
            Transform t = go._transform;
            while (!(t._parent is null)) t = t._parent;
            return !t._go._asset;
        }

        internal static IEnumerable<T> FindAll<T>(bool activeOnly) where T : Object
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (go._dead || (activeOnly ? !go.activeInHierarchy : !InScene(go))) continue;
                foreach (Component c in go._components)
                    if (!c._dead && c is T t) yield return t;
            }
        }

        internal static T InChildren<T>(GameObject go)
        {
            // The object's own component is returned whether or not the object is active, and
            // children are checked only for activeSelf. Unity's GetComponentInChildren without
            // includeInactive returns a component only from an active GameObject.
            T c = go.GetComponent<T>();
            if (!(c is null)) return c;
            foreach (Transform child in go._transform._children)
            {
                if (child.IsDead || !child._go._activeSelf) continue;
                c = InChildren<T>(child._go);
                if (!(c is null)) return c;
            }
            return default(T);
        }

        internal static void LoadScene(string name)
        {
            SceneManagement.SceneManager._active = name;
            foreach (GameObject go in Objects.ToArray())
                if (!go._dead && go._transform._parent is null && !go._asset && !go._keep) DestroyNow(go);
        }

        internal static T LoadAsset<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) && _prefabs.TryGetValue(path, out GameObject prefab) && !prefab._dead)
                return (T)(Object)prefab;
            string key = typeof(T).Name + ":" + path;
            if (Assets.TryGetValue(key, out Object cached) && !cached._dead) return (T)cached;
            string shortName = path.Substring(path.LastIndexOf('/') + 1);
            Object blank;
            if (typeof(T) == typeof(GameObject))
            {
                var go = new GameObject(shortName) { _asset = true };
                Refresh(go);
                blank = go;
            }
            else if (typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsAbstract) return null;
            else blank = (Object)Activator.CreateInstance(typeof(T), true);
            blank.name = shortName;
            Assets[key] = blank;
            return (T)blank;
        }

        // ---- blank scene objects ----

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        static void Fill(MonoBehaviour b)
        {
            foreach (FieldInfo f in SerializedFields(b.GetType()))
            {
                if (!typeof(Object).IsAssignableFrom(f.FieldType) || !(f.GetValue(b) is null)) continue;
                Object v = Blank(f.FieldType, f.Name, b._go._transform);
                if (!(v is null)) f.SetValue(b, v);
            }
        }

        static Object Blank(Type t, string name, Transform parent)
        {
            if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t))
            {
                var g = new GameObject(name);
                g._transform.SetParent(parent, false);
                return t == typeof(GameObject) ? (Object)g : g._transform;
            }
            if (t.IsAbstract) return null;
            if (!typeof(Component).IsAssignableFrom(t))
            {
                if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            bool script = typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly;
            if (script)
            {
                foreach (GameObject go in Objects)
                    if (!go._dead && InScene(go))
                        foreach (Component c in go._components)
                            if (!c._dead && t.IsInstanceOfType(c)) return c;
            }
            var child = new GameObject(name);
            child._transform.SetParent(parent, false);
            if (script) child.SetActive(false);
            Component comp = child.AddComponent(t);
            if (comp is UI.Button || comp is UI.Toggle)
            {
                var label = new GameObject("Text");
                label._transform.SetParent(child._transform, false);
                label.AddComponent<UI.Text>();
            }
            if (script) Fill((MonoBehaviour)comp);
            return comp;
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Transform parent, bool withParent) where T : Object
        {
            if (original is null || original.IsDead) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?._go;
            if (src is null) return (T)original.CloneAsset();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component sc) CopyFields(sc, pair.Value, map);
            if (withParent) root._transform.SetParent(parent, false);
            else root._transform._localPosition = src._transform.position;
            root._activeSelf = src._activeSelf;
            Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            g._activeSelf = false;
            g._wasActive = false;
            map[src] = g;
            map[src._transform] = g._transform;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._dead) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src._transform._children)
            {
                if (child.IsDead) continue;
                GameObject cg = CloneTree(child._go, map);
                cg._transform.SetParent(g._transform, false);
                cg._activeSelf = child._go._activeSelf;
            }
            return g;
        }

        static bool Copyable(FieldInfo f, bool engine)
            => !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        /// <summary>Copies the serialized fields (Unity's rules; the engine's own types copy all their data).</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Copyable(f, engine) && TryCopy(f.GetValue(src), f.FieldType, map, depth, out object v))
                        f.SetValue(dst, v);
            }
        }

        static bool Serializable(Type t)
            => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
               || (t.IsValueType && t.Assembly == typeof(Object).Assembly)
               || (!t.IsAbstract && !t.IsGenericType && !t.IsArray && (t.Attributes & TypeAttributes.Serializable) != 0);

        static bool TryCopy(object v, Type t, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v is Object o && map.TryGetValue(o, out Object m)) result = m;
                return true;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return true;
            bool isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if ((t.IsArray && t.GetArrayRank() == 1) || isList)
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                if (!Serializable(et)) return false;
                var items = new List<object>();
                if (v is IList src)
                    foreach (object item in src)
                        if (TryCopy(item, et, map, depth + 1, out object c)) items.Add(c);
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    result = a;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (object item in items) list.Add(item);
                    result = list;
                }
                return true;
            }
            if (!Serializable(t) || depth > 10) return false;
            if (v == null || t.IsValueType) return true;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            result = copy;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A loaded scene (its name only).</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scene switching: LoadScene destroys the roots not kept by DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        internal static string _active = string.Empty;

        public static void LoadScene(string sceneName) => StandIn.LoadScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = _active };
    }
}
