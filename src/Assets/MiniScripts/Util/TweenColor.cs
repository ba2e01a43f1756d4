/*
 * Lets TweenColorBase drive a SpriteRenderer: colours are written to and read from its sprite
 * colour.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(SpriteRenderer))]
  class TweenColor : TweenColorBase<SpriteRenderer>{
    public override Color SetColor(Color color = new Color()) {
      component.color = color;
      return originalColor;
    }

    public override Color SetOriginalColor() {
      return component.color;
    }
  }
}
