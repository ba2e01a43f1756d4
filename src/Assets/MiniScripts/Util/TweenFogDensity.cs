/*
 * Tweens the global fog density from its current value to density, or back again, over a given
 * time. StartTween refreshes startingValue from the current fog before each forward tween. A
 * reverse tween returns to the value recorded by the last forward tween, or by Start if none ran
 * yet. Both finish by setting the exact end value.
 */
using System.Collections;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class TweenFogDensity : MonoBehaviour, IMB_Start {
    [SerializeField] float density;

    float startingValue;
    
    public void Start() {
      UpdateStartingValue();
    }

    public void StartTween(float seconds) {
      UpdateStartingValue();
      StartCoroutine(Tween(seconds));
    }

    public void StartReverseTween(float seconds) {
      StartCoroutine(Tween(seconds, true));
    }

    IEnumerator Tween(float seconds, bool reverse = false) {
      foreach (var p in new CoroutineInterval(seconds.seconds(), TimeScale.Unity)) {
        RenderSettings.fogDensity = reverse ? Mathf.Lerp(startingValue, density, 1f - p.value) : Mathf.Lerp(density, startingValue, 1f - p.value);
        yield return null;
      }

      RenderSettings.fogDensity = reverse ? startingValue : density;
    }

    void UpdateStartingValue() {
      startingValue = RenderSettings.fogDensity;
    }
  }
}
