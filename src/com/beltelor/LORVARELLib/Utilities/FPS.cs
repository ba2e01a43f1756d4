/*
 * Publishes a smoothed frames-per-second reading. One coroutine adds each frame's rate to a
 * running sum, and another averages that sum over the frames counted and resets both every half
 * second.
 */
using System.Collections;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Utilities {
  public static class FPS {
    public const float frequency = 0.5f;

    static readonly IRxRef<float> _fps = RxRef.a(-1f);
    public static IRxVal<float> fps { get { return _fps; } }

    static FPS() {
      ASync.StartCoroutine(update());
      ASync.StartCoroutine(calculate());
    }

    private static float accum;
    private static int frames;
    private static IEnumerator update() {
      while (true) {
        // Scaling by timeScale makes the reading fall when time is slowed; for example, timeScale
        // 0.5 with 0.016s frames adds about 31.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;

        yield return null;
      }
    }

    private static IEnumerator calculate() {
      var wait = new WaitForSeconds(frequency);

      while (true) {
        _fps.value = accum / frames;
        accum = 0;
        frames = 0;

        yield return wait;
      }
    }
  }
}
