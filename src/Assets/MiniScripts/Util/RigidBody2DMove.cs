/*
 * Adds the fixed move vector to the body every physics step using the chosen force mode. Start
 * caches the body.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(Rigidbody2D))]
  class RigidBody2DMove : MonoBehaviour, IMB_FixedUpdate, IMB_Start {
    [SerializeField] ForceMode2D mode;
    [SerializeField] Vector2 move;

    Rigidbody2D body;

    public void FixedUpdate() {
      body.AddForce(move, mode);
    }

    public void Start() {
      body = GetComponent<Rigidbody2D>();
    }
  }
}
