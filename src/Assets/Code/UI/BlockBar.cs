using System.Collections.Generic;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.UI {
  /// <summary>A row of maxActions blocks, the first activeActions of them lit.</summary>
  public class BlockBar : MonoBehaviour {
    /// <summary>Copied for each block: activeBlock for a lit one, block for the others.</summary>
    public GameObject block, activeBlock;
    readonly Subject<int> _click = new Subject<int>();
    readonly List<GameObject> blocks = new List<GameObject>();
    uint max;
    int active;

    /// <summary>The number of the clicked block, from 1.</summary>
    public IObservable<int> click => _click;
    public uint maxActions { set { max = value; show(); } }
    public int activeActions { set { active = value; show(); } }

    void show() {
      blocks.ForEach(Destroy);
      blocks.Clear();
      for (var i = 0; i < max; i++) {
        var b = Instantiate(i < active ? activeBlock : block);
        b.transform.SetParent(transform, false);
        var number = i + 1;
        b.uiClick().subscribe(_ => _click.push(number));
        blocks.Add(b);
      }
    }
  }
}
