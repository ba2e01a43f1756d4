/*
 * Base screen whose public init stores the world model, event stream, analytics and optional game
 * config, then runs the subclass init hook, then passes the world to every IScreenElement under
 * it, inactive ones included.
 */
using System.Collections.Generic;
using Assets.Code.Configuration;
using Assets.Code.Init;
using Assets.Code.Models;
using Assets.Code.Screens.Events;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine.EventSystems;

namespace Assets.Code.Screens.Forwarded {
  public class ForwardedScreen : UIBehaviour {
    /// <summary>
    /// Scratch buffer shared by all screens; it is cleared after each pass so the next init starts
    /// with it empty.
    /// </summary>
    private static readonly List<IScreenElement> list = new List<IScreenElement>();

    protected WorldModel world;
    protected IObserver<ScreenEvent> eventStream;
    protected Analytics analytics;
    protected Option<GameConfigBase> gameConfig;
    
    protected virtual void init() {}

    public void init(
      WorldModel world, IObserver<ScreenEvent> eventStream,
      Analytics analytics, Option<GameConfigBase> gameConfig
    ) {
      this.world = world;
      this.eventStream = eventStream;
      this.analytics = analytics;
      this.gameConfig = gameConfig;

      init();
      
      GetComponentsInChildren(true, list);
      foreach (var elem in list)
        elem.init(world);
      list.Clear();
    }

    public virtual bool handleBack() { return false; }
  }
}
