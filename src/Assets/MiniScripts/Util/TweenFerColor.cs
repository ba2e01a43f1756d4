/*
 * Lets TweenColorBase drive every material on the renderer. The original colour is read from the
 * first material only.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(Renderer))]
  class TweenFerColor : TweenColorBase<Renderer> {
    public override Color SetColor(Color color = new Color()) {
      var count = 0;
      foreach (var material in component.materials) {
        component.materials[count++].color = color;
      }
      return originalColor;
    }

    public override Color SetOriginalColor() {
      return component.material.color;
    }
  }
}
