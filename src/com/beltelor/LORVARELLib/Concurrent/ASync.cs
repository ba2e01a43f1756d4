using System;
using System.Collections;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Concurrent {
  /// <summary>Runs coroutines for code that is no behaviour, on a helper object of its own.</summary>
  public static class ASync {
    static Helper helper;

    public static void StartCoroutine(IEnumerator coroutine) {
      // A new scene destroys the helper, so it is made again.
      if (!helper) helper = new GameObject("ASync").AddComponent<Helper>();
      helper.StartCoroutine(coroutine);
    }

    /// <summary>Runs act after the seconds of game time.</summary>
    public static void WithDelay(float seconds, Action act) => StartCoroutine(delayed(seconds, act));

    static IEnumerator delayed(float seconds, Action act) {
      yield return new WaitForSeconds(seconds);
      act();
    }

    class Helper : MonoBehaviour {}
  }
}
