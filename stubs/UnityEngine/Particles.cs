// Stand-in for the Unity engine: particle systems. The host puts the particles inside the trigger in
// `inside`; scripts read and write them through the trigger calls.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum ParticleSystemTriggerEventType { Inside, Outside, Enter, Exit }

  public sealed class ParticleSystem : Component {
    public struct Particle {
      public Vector3 position;
      public float remainingLifetime;
      public Color32 startColor;
    }

    public struct MinMaxCurve {
      public float constant;

      public MinMaxCurve(float constant) => this.constant = constant;
    }

    /// <summary>Kept by value, but reads and writes go to its system.</summary>
    public struct EmissionModule {
      internal ParticleSystem system;

      public bool enabled { get => system.emitting; set => system.emitting = value; }
      public MinMaxCurve rate { get => system.rate; set => system.rate = value; }
    }

    [SerializeField] bool emitting = true;
    [SerializeField] MinMaxCurve rate;
    public float startSpeed;
    /// <summary>Filled by the host: the particles inside the trigger.</summary>
    [NonSerialized] public List<Particle> inside = new List<Particle>();

    public EmissionModule emission => new EmissionModule { system = this };

    /// <summary>Fills particles with those of the event (only Inside has any here); returns their count.</summary>
    public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles) {
      particles.Clear();
      if (type == ParticleSystemTriggerEventType.Inside) particles.AddRange(inside);
      return particles.Count;
    }

    /// <summary>Stores the changed copies back.</summary>
    public void SetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles) {
      if (type == ParticleSystemTriggerEventType.Inside) inside = new List<Particle>(particles);
    }
  }
}
