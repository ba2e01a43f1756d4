// Stand-in for the Unity engine: 2D physics. A body keeps its velocity; AddForce changes it on the
// next physics step (EngineHost.frame), nothing more.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum ForceMode2D { Force, Impulse }

  public class Rigidbody2D : Component {
    [NonSerialized] public Vector2 velocity;
    Vector2 force, impulse;

    /// <summary>Accumulated until the next physics step.</summary>
    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
      if (mode == ForceMode2D.Force) this.force += force;
      else impulse += force;
    }

    /// <summary>Mass 1: a force adds force × fixedDeltaTime, an impulse adds itself.</summary>
    internal void step() {
      velocity += force * Time.fixedDeltaTime + impulse;
      force = impulse = default;
    }
  }

  public class Collider2D : Behaviour {}

  /// <summary>Built by the host to deliver OnCollisionEnter2D and the like.</summary>
  public class Collision2D {
    public GameObject gameObject;
    public ContactPoint2D[] contacts;
  }

  public struct ContactPoint2D {
    public Vector2 point, normal;
  }

  public class Joint2D : Behaviour {}

  public class HingeJoint2D : Joint2D {
    /// <summary>Degrees per second; set by the host.</summary>
    public float jointSpeed;
  }

  public struct LayerMask {
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
  }

  public static class Physics2D {
    /// <summary>Both orders of every ignored pair.</summary>
    internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

    /// <summary>ignore false turns collisions between the pair back on.</summary>
    public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) {
      if (ignore) ignored.UnionWith(new[] { (a, b), (b, a) });
      else ignored.ExceptWith(new[] { (a, b), (b, a) });
    }

    public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignored.Contains((a, b));
  }
}
