/*
 * Start picks one sprite index from the first pack's sprite count and applies that same index to
 * every pack, keeping the renderers matched. Each other pack needs at least as many sprites, and a
 * null entry leaves its renderer unchanged.
 */
using System;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class RandomSpriteMultiple : MonoBehaviour, IMB_Start {
    [Serializable]
    public struct SpritePack {
      [SerializeField, NotNull] public SpriteRenderer spriteRenderer;
      [SerializeField, NotNull, NonEmpty] public Sprite[] spriteToAssign;
    }

    [SerializeField] [NotNull, NonEmpty] SpritePack[] spritePacks;

    public void Start() {
      var spriteIndex = UnityEngine.Random.Range(0, spritePacks[0].spriteToAssign.Length);

      foreach (var pack in spritePacks) {
        var sprite = pack.spriteToAssign[spriteIndex];
        if (sprite == null) continue;
       
        pack.spriteRenderer.sprite = sprite;
      }
    }
  }
}
