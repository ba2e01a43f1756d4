using System.Collections.Generic;
using Assets.Code.Screens.PlayUI;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Screens {
  /// <summary>
  /// The screen a level is played on. Its init publishes its car and level to the level's scripts,
  /// hands a fire engine its controls and starts the selected world's game plugins; destroying it
  /// takes them back.
  /// </summary>
  public class PlayScreen : Screen {
    public Car car;
    public LevelInit level;
    public FirefighterPlayUI firefighterUI;

    static readonly IRxRef<Option<Car>> _rxCarInstance = RxRef.a(F.none<Car>());
    static readonly List<Act<PlayScreen>> waiting = new List<Act<PlayScreen>>();
    static PlayScreen initialized;

    public static IRxVal<Option<Car>> rxCarInstance => _rxCarInstance;
    public static Option<Car> carInstance => _rxCarInstance.value;
    public static Option<LevelInit> instance { get; private set; }

    /// <summary>Runs the callback once a play screen is initialized; at once if one already is.</summary>
    public static void onPlayScreenInitialized(Act<PlayScreen> callback) {
      if (initialized) callback(initialized);
      else waiting.Add(callback);
    }

    protected override void init() {
      instance = F.some(level);
      _rxCarInstance.value = F.some(car);
      if (car is FirefighterCar firefighter) firefighter.initUI(firefighterUI);
      var world = selectedWorld.value.binding;
      foreach (var plugin in world.gamePlugins) plugin.init(world, this);
      initialized = this;
      foreach (var callback in waiting) callback(this);
      waiting.Clear();
    }

    void OnDestroy() {
      instance = F.none<LevelInit>();
      _rxCarInstance.value = F.none<Car>();
    }
  }

  /// <summary>The level's settings; CameraShake sets the shake the level uses.</summary>
  [System.Serializable]
  public class LevelInit {
    public float customShakeSeconds, customShakeMagnitude;
  }
}
