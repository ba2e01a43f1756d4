using System;
using System.Text.RegularExpressions;
using Assets.Code.Configuration;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens.Events;
using Assets.Code.Screens.enums;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;


namespace Assets.Code.Screens {
  /// <summary>
  /// Base for all screens; init(...) supplies shared dependencies and derives the analytics name
  /// from the type name.
  /// </summary>
  public abstract class Screen : MonoBehaviour {
    protected string nameSuffix = string.Empty;
    protected IRxVal<WorldModel> selectedWorld;
    protected com.beltelor.LORVARELLib.Reactive.IObserver<ScreenEvent> eventStream;
    protected Analytics analytics;
    protected Option<GameConfigBase> gameConfig;
    public Option<ScreensEnum> ScreenType;

    public string baseScreenName { get; protected set; }

    public string analyticsScreenName {
      get {
        var name = baseScreenName;
        // The suffix is joined with a single space and skipped when empty.
        if (nameSuffix != string.Empty) name = name + " " + nameSuffix;
        return name;
      }
    }

    /// <summary> Use a background for this screen. </summary>
    public virtual bool useBackground => true;

    /// <summary>
    ///   If we should record this screen in history,
    ///   so the history can be undone (via back button/gesture).
    /// </summary>
    public virtual bool recordInHistory => true;

    public virtual void enable() {
      gameObject.SetActive(true);
      tick();
    }

    public virtual void disable() {
      gameObject.SetActive(false);
    }

    /// <summary> Called on enable. </summary>
    public virtual void tick() { }

    /// <summary> One time operations on a screen to initialize it. </summary>
    protected virtual void init() { }

    /// <returns>
    /// If this screen should be recorded in history, even if <see cref="recordInHistory"/> is set to true
    /// </returns>
    public virtual bool disable(Screen newScreen) {
      disable();
      return recordInHistory;
    }

    public void init(
      IRxVal<WorldModel> selectedWorld, com.beltelor.LORVARELLib.Reactive.IObserver<ScreenEvent> eventStream, Analytics analytics,
      Option<GameConfigBase> gameConfig
    ) {
      // Example: LevelSelectScreen becomes "LevelSelect", then "Level Select". Every "Screen" in
      // the name is removed.
      var name = GetType().Name.Replace("Screen", "");
      baseScreenName = Regex.Replace(name, "([a-z])([A-Z])", "$1 $2");

      this.analytics = analytics;
      this.selectedWorld = selectedWorld;
      this.eventStream = eventStream;
      this.gameConfig = gameConfig;

      // Dependencies are assigned first so the subclass init can use them; the type follows the
      // name the subclass init may replace.
      init();
      ScreenType = ScreenEnum2.getEnumFromScreenName(baseScreenName);
    }

    /// <returns> If screen has eaten back event. </returns>
    public virtual bool handleBack() => false;
  }

  public interface IScreenElementTick {
    void tick();
  }

  /// <summary>
  /// Screen holding one instance of a per-world screen, replaced whenever the selected world
  /// changes.
  /// </summary>
  public abstract class ScreenForwarder<T> : Screen where T : Forwarded.ForwardedScreen {
    IScreenElementTick[] tickElements = new IScreenElementTick[0];
    [NonSerialized] public T currentScreen;

    protected abstract T getScreen(WorldModel world);
    protected abstract void initScreen();
    protected abstract string screenName { get; }

    protected override void init() {
      // Replaces the name derived from the type name in init(...).
      baseScreenName = screenName;

      selectedWorld.subscribe(w => {
        if (currentScreen) {
          // The previous world's screen is destroyed so only one instance exists under this
          // forwarder.
          Destroy(currentScreen.gameObject);
        }
        currentScreen = Instantiate(getScreen(w));
        currentScreen.transform.SetParent(transform, false);
        currentScreen.init(selectedWorld.value, eventStream, analytics, gameConfig);
        initScreen();
        // Inactive children are included so hidden elements still tick once shown.
        tickElements = currentScreen.GetComponentsInChildren<IScreenElementTick>(true);
      });
    }

    public override void tick() {
      foreach (var tickElement in tickElements) {
        tickElement.tick();
      }
    }

    /// <summary>
    /// Assumes a world has already been selected and a screen instantiated.
    /// </summary>
    public override bool handleBack() {
      return currentScreen.handleBack();
    }
  }
}
