using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Components;
using game_general.Utils.Behaviours;
using UnityEngine;
using Xunit;

/// <summary>The game's start, as a scene runs it.</summary>
public class LoaderTest {
  [Fact]
  public void loaderInitsTheScreensWithTheFirstWorldAndTheShippedConfigAndClicksReachAnalytics() {
    EngineHost.reset();
    var world = ScreensTest.carsBinding();
    world.cars = new[] { 100, 100, 100, 100, 0, 0 }.Select(price => {
      var car = EngineHost.asPrefab(new GameObject()).AddComponent<CarSkin>();
      car.iapData = new IAP { priceEuroCents = price, defaultLanguageListing = new IAPListing { title = "car" } };
      return car;
    }).ToArray();
    world.carSelectScreenPrefab.GetComponentInChildren<Carousel>().SpaceBetweenOtherPages = 99;
    var screen = new GameObject().AddComponent<CarSelectScreenForwarder>();
    var scene = new GameObject();
    scene.SetActive(false);
    var loader = scene.AddComponent<Loader>();
    EngineHost.setField(loader, "worlds", new[] { world });
    EngineHost.setField(loader, "screens", new Screen[] { screen });
    var file = Path.Combine(AppContext.BaseDirectory, "Assets", "Configuration", "game-config.json");
    EngineHost.setField(loader, "gameConfig", new TextAsset(File.ReadAllText(file)));
    scene.SetActive(true);
    var log = new StringWriter();
    var console = Console.Out;
    Console.SetOut(log);
    try {
      EngineHost.frame();
      var carousel = screen.currentScreen.GetComponentInChildren<Carousel>();
      // The config's carousel settings replace the prefab's; only the free cars, on page 2, are unlocked.
      Assert.Equal((5f, 2, 1), (carousel.SpaceBetweenOtherPages, carousel.elements.Count, carousel.page.value));
      var prev = (UIClickForwarder) typeof(CarSelectScreen)
        .GetField("prevButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen.currentScreen);
      EngineHost.click(prev.gameObject);
      Assert.Equal(0, carousel.page.value);
    } finally {
      Console.SetOut(console);
    }
    Assert.Contains("GA event: Button / Click / Car prev button", log.ToString());
  }
}
