using UnityEngine;

namespace Assets.Code.Firefighters {
  /// <summary>
  /// The fire engine's water cannon. Its water particles emit while enabled; a collider inside its
  /// trigger (its reach), other than the car's body, is the active target until it leaves.
  /// </summary>
  public class FirefighterCannon : MonoBehaviour {
    public ParticleSystem water;
    public Collider2D activeTarget { get; private set; }
    Rigidbody2D body;

    public void init(Rigidbody2D body) => this.body = body;

    public void enableCannon(bool enable) {
      var emission = water.emission;
      emission.enabled = enable;
    }

    void OnTriggerEnter2D(Collider2D other) {
      if (other.gameObject != body.gameObject) activeTarget = other;
    }

    void OnTriggerExit2D(Collider2D other) {
      if (other == activeTarget) activeTarget = null;
    }
  }
}
