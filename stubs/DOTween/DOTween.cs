// Stand-in for DOTween (Demigiant): the animation component and the id-based play calls the game uses.
// An animation only records its duration and which way it was last played; nothing is tweened.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
  public class DOTweenAnimation : MonoBehaviour {
    internal static readonly List<DOTweenAnimation> awake = new List<DOTweenAnimation>();

    public string id = "";
    public float duration = 1;
    /// <summary> True after a PlayForward with this id, false after a PlayBackwards. </summary>
    public bool playingForward { get; internal set; }

    // As in DOTween, the tween exists once the component has woken up.
    void Awake() => awake.Add(this);
  }

  public static class DOTween {
    /// <returns> How many animations with this id were played. </returns>
    public static int PlayForward(object id) => play(id, true);
    public static int PlayBackwards(object id) => play(id, false);

    static int play(object id, bool forward) {
      DOTweenAnimation.awake.RemoveAll(a => !a);
      var count = 0;
      foreach (var a in DOTweenAnimation.awake) {
        if (Equals(a.id, id)) { a.playingForward = forward; count++; }
      }
      return count;
    }
  }
}
