/*
 * On every enable, sets Physics2D collision ignoring for each configured collider pair. The pair's
 * ignore flag switches contact off when true and back on when false.
 */
using System;
using AdvancedInspector;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class IgnoreCollision : MonoBehaviour, IMB_OnEnable {
    [Serializable] struct Colliders {
      [NotNull, SerializeField] public Collider2D collider1, collider2;
      [SerializeField] public bool ignore;
    }
    
    [SerializeField] [CreateDerived, NotNull] Colliders[] colliders;
    
    public void OnEnable() {
      foreach (var active in colliders) {
        Physics2D.IgnoreCollision(active.collider1, active.collider2, active.ignore);
      }      
    }
  }
}
