/*
 * Wraps the level select screen, instantiated from the selected world's prefab, and re-emits each
 * level the screen starts through its own levelClick stream, which persists across screen
 * replacement.
 */
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Screens {
  public class LevelSelectScreenForwarder : ScreenForwarder<Forwarded.LevelSelectScreen> {
    readonly Subject<LevelId> _levelClick = new Subject<LevelId>();
    public Observable<LevelId> levelClick => _levelClick;

    protected override Forwarded.LevelSelectScreen getScreen(WorldModel world) =>
      world.binding.levelSelectScreenPrefab;

    protected override void initScreen() {
      currentScreen.levelStart.subscribe(_levelClick.push);
    }

    protected override string screenName => "Level Select";
  }
}
