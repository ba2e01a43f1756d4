using System.Collections.Immutable;
using System.Linq;
using Assets.Code.Configuration;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.Events;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELLib.Configuration;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code.Init {
  /// <summary>
  /// Starts the game: makes what the scene's screens share, initializes each of them and shows the
  /// first.
  /// </summary>
  public class Loader : MonoBehaviour {
    [SerializeField] WorldBinding[] worlds;
    [SerializeField] Screen[] screens;
    [SerializeField] TextAsset gameConfig;

    void Start() {
      // No purchase can be made here, so only the free cars are unlocked, and no achievement is
      // completed yet.
      var models = worlds.Select(w => new WorldModel(
        w, w.cars.Select(car => new CarsSkinModel(car, RxRef.a(car.iapData.priceEuroCents == 0))).ToImmutableArray(),
        ImmutableArray.Create(new int[w.achievements.Length])
      )).ToArray();
      var selectedWorld = RxRef.a(models[0]);
      var eventStream = new Subject<ScreenEvent>();
      var analytics = new Analytics(new LoaderAnalytics(new GAClient()));
      var config = F.some<GameConfigBase>(new FKRsGameConfig(Config.parseJson(gameConfig.text)));
      foreach (var screen in screens) screen.init(selectedWorld, eventStream, analytics, config);
      screens[0].enable();
    }
  }
}
