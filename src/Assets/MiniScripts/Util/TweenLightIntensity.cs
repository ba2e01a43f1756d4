/*
 * Tweens this light's intensity to the serialized intensity, or back, over a given time. Unlike
 * the fog tween, the starting intensity is captured once in Awake and never refreshed. So a
 * reverse tween always returns to the Awake value, and a forward tween always ends at intensity,
 * whatever the light holds meanwhile.
 */
using System.Collections;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(Light))]
  class TweenLightIntensity : MonoBehaviour, IMB_Awake {
    [SerializeField] float intensity;

    Light light;
    float startingIntensity;

    public void Awake() {
      light = gameObject.GetComponent<Light>();
      startingIntensity = light.intensity;
    }

    public void StartTween(float seconds) {
      StartCoroutine(Tween(seconds));
    }

    public void StartReverseTween(float seconds) {
      StartCoroutine(Tween(seconds, true));
    }

    IEnumerator Tween(float seconds, bool reverse = false) {
      foreach (var p in new CoroutineInterval(seconds.seconds(), TimeScale.Unity)) {
        light.intensity = reverse ? Mathf.Lerp(startingIntensity, intensity, 1f - p.value) : Mathf.Lerp(intensity, startingIntensity, 1f - p.value);
        yield return null;
      }

      light.intensity = reverse ? startingIntensity : intensity;
    }
  }
}
