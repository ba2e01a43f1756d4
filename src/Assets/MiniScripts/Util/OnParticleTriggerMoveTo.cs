/*
 * Pulls each triggered particle toward moveTo by speed units per second, scaled by frame time,
 * without overshooting.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class OnParticleTriggerMoveTo : OnParticleTriggerBase {
    [SerializeField] Transform moveTo;
    [SerializeField] float speed;

    protected override ParticleSystem.Particle doEvent(ParticleSystem.Particle particle) {
      particle.position = Vector3.MoveTowards(particle.position, moveTo.position, speed * Time.deltaTime);
      return particle;
    }
  }
}
