/*
 * When the particle system raises a trigger callback, fetches the particles matching eventType
 * into one reused list. It then replaces each with the copy that doEvent returns and writes them
 * back. Particles are structs, so doEvent must return the changed copy. Start must cache the
 * system before any trigger.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(ParticleSystem))]
  abstract internal class OnParticleTriggerBase : MonoBehaviour, IMB_Start, IMB_OnParticleTrigger {
    readonly List<ParticleSystem.Particle> particles = new List<ParticleSystem.Particle>();

    [SerializeField] ParticleSystemTriggerEventType eventType;
    ParticleSystem ps;

    protected abstract ParticleSystem.Particle doEvent(ParticleSystem.Particle particle);

    public void Start() {
      ps = GetComponent<ParticleSystem>();
    }

    public void OnParticleTrigger() {
      var numParticlesInside = ps.GetTriggerParticles(eventType, particles);

      // Only the first numParticlesInside entries are current for this callback.
      for (var num = 0; num < numParticlesInside; num++) particles[num] = doEvent(particles[num]);

      ps.SetTriggerParticles(eventType, particles);
    }
  }
}
