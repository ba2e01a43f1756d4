/*
 * Each physics step caps each velocity component from above only. With a limit of (5,5), a
 * velocity of (8,-20) becomes (5,-20).
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class RigidBody2DLimitVelocity : MonoBehaviour, IMB_FixedUpdate, IMB_Start {
    [SerializeField] Vector2 velocityLimit;

    Rigidbody2D body;

    public void Start() {
      body = GetComponent<Rigidbody2D>();
    }

    public void FixedUpdate() {
      body.velocity = new Vector2(
        LimitVelocity(body.velocity.x, velocityLimit.x),
        LimitVelocity(body.velocity.y, velocityLimit.y)
      );
    }

    float LimitVelocity(float velocity, float range) => velocity > range ? range : velocity;
  }
}
