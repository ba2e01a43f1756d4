/*
 * Runs the UnityEvent on onEvent at most once per cooldownSeconds on the chosen TimeScale. Calls
 * inside the window are dropped, not queued.
 */
using Code.events;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Concurrent;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.MiniScripts {
[AddComponentMenu("")]
public class UnityEventWithCooldown : CodeEvent {
    [SerializeField] float cooldownSeconds = 1.5f;
    [SerializeField] TimeScale timeScale = TimeScale.Unity;
    [NotNull, SerializeField] UnityEvent evt;

    /// <summary>
    /// Starts at 0, so a call fires only after the clock reads at least cooldownSeconds.
    /// </summary>
    float _savedTime;
    
    public override void onEvent() {
      if (timeScale.now() >= _savedTime + cooldownSeconds) {
        _savedTime = timeScale.now();
        evt.Invoke();
      }
    }
  }
}
