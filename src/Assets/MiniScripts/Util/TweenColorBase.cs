/*
 * Tweens a component's colour between the serialized target colour and originalColor over a given
 * time. Subclasses supply how to write and read that colour. StartColorTween records the current
 * colour as originalColor and then tweens to the target. The reverse tween goes back to the colour
 * recorded by the last StartColorTween. Each finishes by setting its end colour exactly. Start
 * caches the component, so it must run before any Start call. Random variants draw the duration
 * between from and to.
 */
using System.Collections;
using AdvancedInspector;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.MiniScripts.Util {
    abstract class TweenColorBase<T> : MonoBehaviour, IMB_Start {
      [SerializeField] Color color;
      [SerializeField] bool randomTween;
      [SerializeField, Inspect("RandomTween")] float from;
      [SerializeField, Inspect("RandomTween")] float to;

      protected T component;
      protected Color originalColor;

      public abstract Color SetColor(Color color = new Color());
      public abstract Color SetOriginalColor();

      public void StartColorTween(float seconds) {
        originalColor = SetOriginalColor();
        // SetColor() with no argument writes the default Color to the component and returns
        // originalColor, which becomes the tween's other end.
        StartCoroutine(ColorTween(seconds, SetColor()));
      }

      public void StartReverseColorTween(float seconds) {
        StartCoroutine(ColorTween(seconds, SetColor(), true));
      }

      public void StartRandomColorTween() {
        StartColorTween(Random.Range(from, to));
      }

      public void StartRandomReverseColorTween() {
        StartReverseColorTween(Random.Range(from, to));
      }
    
      /// <summary>
      /// Each step writes the lerped colour and yields a frame. The final line fixes the end value
      /// however the last step landed.
      /// </summary>
      IEnumerator ColorTween(float seconds, Color color, bool reverse = false) {
        foreach (var p in new CoroutineInterval(seconds.seconds(), TimeScale.Unity)) {
          SetColor(reverse ? Color.Lerp(color, this.color, 1f - p.value) : Color.Lerp(this.color, color, 1f - p.value));
          yield return null;
        }

        SetColor(reverse ? originalColor : this.color);
      }

      public void Start() {
        component = gameObject.GetComponent<T>();
      }

      bool RandomTween() => randomTween;
  }
}
