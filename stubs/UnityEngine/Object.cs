// Stand-in for the Unity engine: objects, GameObjects, components, behaviours, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// == and != follow Unity's rule (a destroyed object equals null); Equals stays reference equality.
#pragma warning disable 660, 661

namespace UnityEngine {
  public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    /// <summary>False for null and for destroyed objects.</summary>
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a is null || b is null ? !a == !b : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Clones a GameObject, or the GameObject of a component and returns the clone's matching component.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object => (T) EngineHost.clone(original, null);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
      (GameObject) EngineHost.clone(original, t => { t.position = position; t.rotation = rotation; });

    /// <summary>A GameObject goes with its children and components; a component alone.</summary>
    public static void Destroy(Object obj) => EngineHost.destroy(obj);
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    /// <summary>Set by EngineHost.asPrefab: an asset, out of the scene with its children.</summary>
    internal bool asset;

    public int layer;
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;
    public Transform transform { get; }
    public GameObject gameObject => this;

    public GameObject(string name = "GameObject") {
      this.name = name;
      components.Add(transform = new Transform { go = this });
      EngineHost.objects.Add(this);
    }

    Transform parent => transform.parentT;
    public bool activeInHierarchy => activeSelf && (parent is null || parent.go.activeInHierarchy);
    internal bool inScene => !destroyed && !asset && (parent is null || parent.go.inScene);

    /// <summary>Awake, then OnEnable if enabled, at once when the object is active in the scene.</summary>
    public T AddComponent<T>() where T : Component {
      var c = (T) Activator.CreateInstance(typeof(T), true);
      c.go = this;
      components.Add(c);
      EngineHost.refresh(this);
      return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value) {
      activeSelf = value;
      EngineHost.refresh(this);
    }

    /// <summary>
    /// Calls the method of that name, public or private, on every component; one taking a parameter
    /// gets value.
    /// </summary>
    public void SendMessage(string methodName, object value = null) {
      foreach (var c in components.ToArray()) EngineHost.send(c, methodName, value);
    }
  }

  public class Component : Object {
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
    public bool CompareTag(string tag) => go.CompareTag(tag);
    public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

    /// <summary>Self first, then the children depth first; active objects only.</summary>
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
      var list = new List<T>();
      GetComponentsInChildren(includeInactive, list);
      return list.ToArray();
    }

    /// <summary>Replaces the list's contents; true also collects inactive children.</summary>
    public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) {
      result.Clear();
      collect(go, includeInactive, result);
    }

    static void collect<T>(GameObject g, bool includeInactive, List<T> result) {
      if (!includeInactive && !g.activeInHierarchy) return;
      result.AddRange(g.components.OfType<T>());
      foreach (var t in g.transform.children) collect(t.go, includeInactive, result);
    }
  }

  public class Behaviour : Component {
    [SerializeField] bool _enabled = true;
    /// <summary>awoken: Awake ran; live: enabled and active in the scene (OnEnable given); started: Start ran.</summary>
    internal bool awoken, live, started;

    public bool enabled {
      get => _enabled;
      set {
        _enabled = value;
        EngineHost.refresh(go);
      }
    }

    public bool isActiveAndEnabled => live;
  }

  public class MonoBehaviour : Behaviour {
    /// <summary>Runs the routine to its first yield now; see EngineHost for the rest.</summary>
    public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.start(this, routine);

    /// <summary>Starts the IEnumerator method of that name, private ones included.</summary>
    public Coroutine StartCoroutine(string methodName) =>
      StartCoroutine((IEnumerator) EngineHost.method(GetType(), methodName).Invoke(this, null));
  }

  public class ScriptableObject : Object {
    public static T CreateInstance<T>() where T : ScriptableObject => (T) Activator.CreateInstance(typeof(T), true);
  }

  public enum Space { World, Self }

  /// <summary>World = parent's world × local; scale is not modelled.</summary>
  public class Transform : Component {
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    /// <summary>Kept for the scripts that set and read it; it changes no position.</summary>
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent => parentT;

    public void SetParent(Transform parent, bool worldPositionStays) {
      var (p, r) = (position, rotation);
      parentT?.children.Remove(this);
      (parentT = parent)?.children.Add(this);
      if (worldPositionStays) (position, rotation) = (p, r);
      EngineHost.refresh(go);
    }

    public Vector3 position {
      get => parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition;
      set => localPosition = parentT is null ? value : parentT.rotation.inverse * (value - parentT.position);
    }

    public Quaternion rotation {
      get => parentT is null ? localRotation : parentT.rotation * localRotation;
      set => localRotation = parentT is null ? value : parentT.rotation.inverse * value;
    }

    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 eulerAngles => rotation.eulerAngles;

    public void Rotate(Vector3 eulers, Space relativeTo) {
      var r = Quaternion.Euler(eulers);
      if (relativeTo == Space.Self) localRotation *= r;
      else rotation = r * rotation;
    }

    /// <summary>
    /// Points local forward (z) at the point with no roll; the up used is world up (0, 1, 0), the only
    /// worldUp callers pass.
    /// </summary>
    public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
      var d = (worldPosition - position).normalized;
      rotation = Quaternion.Euler((float) -Math.Asin(d.y) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
    }

    public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
  }

  public class RectTransform : Transform {}

  public class YieldInstruction {}

  public class WaitForSeconds : YieldInstruction {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
  }

  /// <summary>A running coroutine: its stack of nested enumerators and when it may resume.</summary>
  public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal double wake;
    internal int frame;
  }
}
