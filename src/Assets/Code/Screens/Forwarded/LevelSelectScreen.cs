using Assets.Code.Models;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Screens.Forwarded {
  /// <summary>A world's level select screen: a click on a level's button starts that level.</summary>
  public class LevelSelectScreen : ForwardedScreen {
    /// <summary>One button per level, in level order.</summary>
    public GameObject[] levelButtons;
    readonly Subject<LevelId> _levelStart = new Subject<LevelId>();
    public IObservable<LevelId> levelStart => _levelStart;

    protected override void init() {
      for (var i = 0; i < levelButtons.Length; i++) {
        var level = new LevelId(i);
        levelButtons[i].uiClick().subscribe(_ => _levelStart.push(level));
      }
    }
  }
}
