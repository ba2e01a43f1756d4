/*
 * Reverses the order of the Ferr2D path's vertices when invoked, for example from the inspector.
 * The copy is needed because in-place writes would overwrite values not yet read. [a,b,c] becomes
 * [c,b,a].
 */
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(Ferr2D_Path))]
  internal class SwapPlacesFerrPath : MonoBehaviour {
    Ferr2D_Path _fPath;
    List<Vector2> _savedPath;

    [Inspect]
    public void SwapCordinates() {
      _fPath = gameObject.GetComponent<Ferr2D_Path>();
      _savedPath = new List<Vector2>();
      foreach (var vector2 in _fPath.pathVerts) {
        _savedPath.Add(vector2);
      }
      var index = _fPath.pathVerts.Count;
      foreach (var vector2 in _savedPath) {
        index--;
        _fPath.pathVerts[index] = vector2;
      }
    }
  }
}
