/*
 * Gives each particle that meets the trigger event the configured start colour.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class OnParticleTriggerChangeColor : OnParticleTriggerBase {
    [SerializeField] Color color;

    protected override ParticleSystem.Particle doEvent(ParticleSystem.Particle particle) {
      particle.startColor = color;
      return particle;
    }
  }
}
