/*
 * Prototype 2D flyer with a fixed rightward speed. The up and down arrows push it vertically, and
 * each physics step nudges vertical speed by slowDown and then clamps it to ±velocityCap. A
 * self-restarting coroutine spawns the currently selected bullet prefab at the marker child every
 * bulletShootDelay seconds.
 */
using System.Collections;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  internal class DragonCarPrototype : MonoBehaviour {
    [SerializeField] Rigidbody2D rb;
    [SerializeField] float force;
    [SerializeField] float velocityCap;
    [SerializeField] float slowDown;
    [SerializeField] float forceRight;
    [SerializeField] GameObject[] bullets;
    [SerializeField] float bulletShootDelay;

    Transform shootPosition;
    int currentBullet;

    void Start() {
      rb.velocity = new Vector2(forceRight, rb.velocity.y);
      // Needs a DragonCarPrototypeBulletPosition child; without one this throws.
      shootPosition = GetComponentInChildren<DragonCarPrototypeBulletPosition>().transform;
      // Started by name, so renaming FireBullet breaks the call here and at its own restart.
      StartCoroutine("FireBullet");
    }

    public void PowerUpBullet() {
      if (currentBullet < bullets.Length - 1) currentBullet++;
    }

    void FixedUpdate() {
      if (Input.GetKey(KeyCode.UpArrow)) {
        rb.AddForce(Vector2.up * force);
      }
      if (Input.GetKey(KeyCode.DownArrow)) {
        rb.AddForce(Vector2.down * force);
      }

      // Reapplied after the forces so horizontal speed stays forceRight whatever collisions or
      // forces did.
      rb.velocity = new Vector2(forceRight, rb.velocity.y);

      ReduceVelocity();
      CapVelocity();
    }

    IEnumerator FireBullet() {
      // PowerUpBullet raises currentBullet up to the last bullet prefab.
      Instantiate(bullets[currentBullet], shootPosition.position, Quaternion.identity);
      yield return new WaitForSeconds(bulletShootDelay);
      StartCoroutine("FireBullet");
    }

    /// <summary>
    /// Moves vertical speed by slowDown toward 0.25 rather than toward zero.
    /// </summary>
    void ReduceVelocity() {
      if (rb.velocity.y > 0.25) {
        rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - slowDown);
      }
      if (rb.velocity.y < 0.25) {
        rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + slowDown);
      }
    }

    void CapVelocity() {
      if (rb.velocity.y >= velocityCap) {
        rb.velocity = new Vector2(rb.velocity.x, velocityCap);
      }
      if (rb.velocity.y <= -velocityCap) {
        rb.velocity = new Vector2(rb.velocity.x, -velocityCap);
      }
    }
  }
}
