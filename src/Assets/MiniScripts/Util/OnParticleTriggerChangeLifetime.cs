/*
 * Resets the remaining lifetime of each particle that meets the trigger event to a fixed value.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class OnParticleTriggerChangeLifetime : OnParticleTriggerBase {
    [SerializeField] float remainingLifetime;

    protected override ParticleSystem.Particle doEvent(ParticleSystem.Particle particle) {
      particle.remainingLifetime = remainingLifetime;
      return particle;
    }
  }
}
