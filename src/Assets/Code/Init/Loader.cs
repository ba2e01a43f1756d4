using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Assets.Code.Configuration;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.Events;
using Assets.Code.Screens.Unlock;
using Assets.Code.Utils;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELLib.Configuration;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Init {
  /// <summary>
  /// Starts the game: makes what the scene's screens share, initializes each of them and shows the
  /// first. Then shows one screen at a time, keeping the history that the back key undoes, and
  /// reports each screen view.
  /// </summary>
  public class Loader : MonoBehaviour {
    [SerializeField] WorldBinding[] worlds;
    [SerializeField] Screen[] screens;
    [SerializeField] TextAsset gameConfig;

    Analytics analytics;
    Screen current;
    /// <summary>The screens the back key returns to, the last one on top.</summary>
    readonly Stack<Screen> history = new Stack<Screen>();

    void Start() {
      // No purchase can be made here, so only the free cars are unlocked, and no achievement is
      // completed yet.
      var models = worlds.Select(w => new WorldModel(
        w, w.cars.Select(car => new CarsSkinModel(car, RxRef.a(car.iapData.priceEuroCents == 0))).ToImmutableArray(),
        ImmutableArray.Create(new int[w.achievements.Length])
      )).ToArray();
      var selectedWorld = RxRef.a(models[0]);
      var eventStream = new Subject<ScreenEvent>();
      AnalyticsOnTrigger.analytics = analytics = new Analytics(new LoaderAnalytics(new GAClient()));
      var config = F.some<GameConfigBase>(new FKRsGameConfig(Config.parseJson(gameConfig.text)));
      foreach (var screen in screens) screen.init(selectedWorld, eventStream, analytics, config);
      foreach (var s in screens.OfType<CarSelectScreenForwarder>())
        s.carClick.subscribe(car => show(car.isUnlocked.value ? screen<LevelSelectScreenForwarder>() : screen<CarUnlockScreen>()));
      foreach (var s in screens.OfType<LevelSelectScreenForwarder>())
        s.levelClick.subscribe(level => show(screen<AdvancedLevelInfoScreen>().refresh(level)));
      foreach (var s in screens.OfType<AdvancedLevelInfoScreen>()) s.playButton.uiClick().subscribe(_ => show(screen<PlayScreen>()));
      foreach (var screen in screens.Skip(1)) screen.disable();
      enter(screens[0]);
    }

    /// <summary>Unity reports Android's back button as Escape.</summary>
    void Update() {
      if (!Input.GetKeyDown(KeyCode.Escape) || current.handleBack() || history.Count == 0) return;
      current.disable();
      enter(history.Pop());
    }

    T screen<T>() where T : Screen => screens.OfType<T>().First();

    void show(Screen next) {
      if (current.disable(next)) history.Push(current);
      enter(next);
    }

    void enter(Screen next) {
      current = next;
      next.enable();
      analytics.client.AppView(new GAAppView(next.analyticsScreenName));
    }
  }
}
