// Stand-in for Unity's player loop and editor: the scene, messages, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine {
  /// <summary>Stand-in for Unity's player loop and editor: the host (example or test) drives frames with it.</summary>
  public static class EngineHost {
    /// <summary>Unscaled seconds per frame.</summary>
    public static float frameSeconds = 1f / 60;

    /// <summary>The scene's objects (and assets), in creation order.</summary>
    internal static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    /// <summary>Game time (scaled), read as Time.time.</summary>
    internal static double now;
    static int frameNo;

    /// <summary>
    /// Per frame: pending Start calls, FixedUpdate then the physics step, Update, coroutines, then
    /// Time advances. Behaviours added during a frame begin on the next one.
    /// </summary>
    public static void frame(int count = 1) {
      for (; count > 0; count--) {
        var components = objects.SelectMany(g => g.components).ToArray();
        var behaviours = components.OfType<Behaviour>().ToArray();
        foreach (var b in behaviours) {
          if (b.live && !b.started) {
            b.started = true;
            send(b, "Start");
          }
        }
        foreach (var b in behaviours) if (b.live && b.started) send(b, "FixedUpdate");
        foreach (var body in components.OfType<Rigidbody2D>()) if (body.go.inScene && body.go.activeInHierarchy) body.step();
        foreach (var b in behaviours) if (b.live && b.started) send(b, "Update");
        foreach (var c in coroutines.ToArray()) if (c.frame < frameNo && now >= c.wake && coroutines.Contains(c)) step(c);
        now += Time.deltaTime;
        frameNo++;
      }
    }

    /// <summary>Frames until that much unscaled time has passed.</summary>
    public static void run(float seconds) => frame((int) Math.Ceiling(seconds / frameSeconds - 1e-3));

    /// <summary>
    /// A new empty scene: no objects, Time at 0 with timeScale 1 and the default frame and physics
    /// steps, keys up, PlayerPrefs cleared, Random reseeded, Application.isEditor false.
    /// </summary>
    public static void reset() {
      objects.Clear();
      coroutines.Clear();
      now = frameNo = 0;
      Time.timeScale = 1;
      frameSeconds = 1f / 60;
      Time.fixedDeltaTime = 0.02f;
      Input.keysDown.Clear();
      PlayerPrefs.prefs.Clear();
      Physics2D.ignored.Clear();
      Random.InitState(0);
      Application.isEditor = false;
    }

    /// <summary>Marks go and its children as an asset: out of the scene, given no messages.</summary>
    public static GameObject asPrefab(GameObject go) {
      go.asset = true;
      return go;
    }

    /// <summary>What the editor does with a serialized field: private ones included, searching base classes.</summary>
    public static void setField(object target, string field, object value) =>
      (fields(target.GetType()).FirstOrDefault(f => f.Name == field)
        ?? throw new MissingFieldException(target.GetType().Name, field)).SetValue(target, value);

    /// <summary>Runs one frame in which the key goes down.</summary>
    public static void press(KeyCode key) {
      Input.pressed.Add(key);
      frame();
      Input.pressed.Clear();
    }

    public static void click(GameObject go) => handlers<IPointerClickHandler>(go).ForEach(h => h.OnPointerClick(new PointerEventData()));
    public static void pointerDown(GameObject go) => handlers<IPointerDownHandler>(go).ForEach(h => h.OnPointerDown(new PointerEventData()));
    public static void pointerUp(GameObject go) => handlers<IPointerUpHandler>(go).ForEach(h => h.OnPointerUp(new PointerEventData()));

    static List<T> handlers<T>(GameObject go) => go.components.OfType<Behaviour>().Where(b => b.live).OfType<T>().ToList();

    const BindingFlags declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static IEnumerable<Type> chain(Type type) {
      for (; type != null; type = type.BaseType) yield return type;
    }

    static IEnumerable<FieldInfo> fields(Type type) => chain(type).SelectMany(t => t.GetFields(declared));

    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    /// <summary>The first method of that name with at most one parameter, at any access level, searching base classes.</summary>
    internal static MethodInfo method(Type type, string name) {
      if (!methods.TryGetValue((type, name), out var m)) {
        methods[(type, name)] = m = chain(type).SelectMany(t => t.GetMethods(declared))
          .FirstOrDefault(x => x.Name == name && x.GetParameters().Length < 2);
      }
      return m;
    }

    /// <summary>Calls the message if c's class declares it; a one-parameter method gets arg.</summary>
    internal static void send(Component c, string name, object arg = null) {
      var m = method(c.GetType(), name);
      m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
    }

    /// <summary>
    /// Brings g's behaviours and its children's up to date: Awake the first time active in the scene,
    /// OnEnable/OnDisable on each change; becoming inactive stops their coroutines.
    /// </summary>
    internal static void refresh(GameObject g) {
      var on = g.inScene && g.activeInHierarchy;
      foreach (var b in g.components.OfType<Behaviour>().ToArray()) {
        if (on && !b.awoken) {
          b.awoken = true;
          send(b, "Awake");
        }
        if (!on) stop(b);
        if (b.destroyed || b.live == (on && b.enabled)) continue;
        b.live = !b.live;
        send(b, b.live ? "OnEnable" : "OnDisable");
      }
      foreach (var t in g.transform.children.ToArray()) refresh(t.go);
    }

    static void stop(Behaviour b) => coroutines.RemoveAll(c => c.owner == b);

    internal static Coroutine start(MonoBehaviour owner, IEnumerator routine) {
      var c = new Coroutine { owner = owner };
      c.stack.Push(routine);
      coroutines.Add(c);
      step(c);
      return c;
    }

    /// <summary>
    /// Runs the coroutine to its next wait: null waits a frame, WaitForSeconds that much game time; a
    /// nested IEnumerator runs to its end before the outer one resumes.
    /// </summary>
    static void step(Coroutine c) {
      c.frame = frameNo;
      while (c.stack.Count > 0) {
        var e = c.stack.Peek();
        if (!e.MoveNext()) c.stack.Pop();
        else if (e.Current is IEnumerator nested) c.stack.Push(nested);
        else {
          c.wake = now + ((e.Current as WaitForSeconds)?.seconds ?? 0);
          return;
        }
      }
      coroutines.Remove(c);
    }

    internal static void destroy(Object o) {
      if (o is GameObject g) {
        g.transform.parentT?.children.Remove(g.transform);
        kill(g);
      }
      else if (o is Component c) {
        kill(c);
        c.go.components.Remove(c);
      }
      else o.destroyed = true;
    }

    static void kill(GameObject g) {
      foreach (var t in g.transform.children.ToArray()) kill(t.go);
      foreach (var c in g.components.ToArray()) kill(c);
      g.destroyed = true;
      objects.Remove(g);
    }

    static void kill(Component c) {
      c.destroyed = true;
      if (c is not Behaviour b) return;
      if (b.live) {
        b.live = false;
        send(b, "OnDisable");
      }
      stop(b);
      if (b.awoken) send(b, "OnDestroy");
    }

    /// <summary>
    /// Unity's Instantiate: new components of the same types (field initializers run), serialized
    /// fields copied with every reference into the original hierarchy pointed at its clone (also in
    /// arrays, lists and [Serializable] values), parent null, name "(Clone)"; then Awake/OnEnable.
    /// </summary>
    internal static Object clone(Object original, Action<Transform> place) {
      var map = new Dictionary<Object, Object>();
      var root = copy(original as GameObject ?? ((Component) original).go, map);
      foreach (var (from, to) in map) if (from is Component) copyFields(from, to, map);
      foreach (var g in map.Values.OfType<GameObject>()) g.asset = false;
      root.name += "(Clone)";
      place?.Invoke(root.transform);
      refresh(root);
      return map[original];
    }

    /// <summary>The hierarchy with fresh components, kept out of the scene until filled.</summary>
    static GameObject copy(GameObject g, Dictionary<Object, Object> map) {
      var c = new GameObject(g.name) { asset = true, activeSelf = g.activeSelf, layer = g.layer, tag = g.tag };
      map[g] = c;
      map[g.transform] = c.transform;
      foreach (var k in g.components.Skip(1)) {
        var n = (Component) Activator.CreateInstance(k.GetType(), true);
        n.go = c;
        c.components.Add(n);
        map[k] = n;
      }
      foreach (var t in g.transform.children) copy(t.go, map).transform.SetParent(c.transform, false);
      return c;
    }

    /// <summary>Public fields not [NonSerialized] and [SerializeField] ones, of the class and its bases.</summary>
    static void copyFields(object from, object to, Dictionary<Object, Object> map) {
      foreach (var f in fields(from.GetType())) {
        if (!f.IsInitOnly && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))))
          f.SetValue(to, remap(f.GetValue(from), map));
      }
    }

    static object remap(object value, Dictionary<Object, Object> map) {
      var type = value?.GetType();
      switch (value) {
        case Object o:
          return map.TryGetValue(o, out var c) ? c : o;
        case Array array:
          var a = (Array) array.Clone();
          for (var i = 0; i < a.Length; i++) a.SetValue(remap(array.GetValue(i), map), i);
          return a;
        case IList list when type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>):
          var l = (IList) Activator.CreateInstance(type);
          foreach (var e in list) l.Add(remap(e, map));
          return l;
      }
      // Only the game's own [Serializable] classes and structs are copied field by field.
      if (type?.Assembly != typeof(Object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
      var copied = Activator.CreateInstance(type, true);
      copyFields(value, copied, map);
      return copied;
    }
  }
}
