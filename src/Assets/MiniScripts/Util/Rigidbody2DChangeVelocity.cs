/*
 * On every enable, sets each listed body's velocity to the same fixed vector.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class Rigidbody2DChangeVelocity : MonoBehaviour, IMB_OnEnable {
    [SerializeField] Rigidbody2D[] bodies;
    [SerializeField] Vector2 velocity;

    public void OnEnable() {
      foreach (var body in bodies) {
        body.velocity = velocity;
      }
    }
  }
}
