/*
 * On Awake, gives the WindySprite a random sprite from the list and regenerates it with that
 * sprite.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(WindySprite))]
  class RandomWindySprite : MonoBehaviour, IMB_Awake {
    [SerializeField] Sprite[] sprites;

    public void Awake() {
      var spriteScript = gameObject.GetComponent<WindySprite>();
      spriteScript.sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
      spriteScript.regenerate(false);
    }
  }
}
