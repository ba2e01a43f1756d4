using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;

// A wrapper for subsystems that wait for their dependency object to be constructed somewhere else.
// Sometimes an object is constructed and cached. When the dependency is constructed, this object
// can use the cached object to construct itself.
namespace Assets.Code.Init {
  /// <summary>
  /// Factory letting the type arguments be inferred.
  /// </summary>
  public static class DelayedInitSubsystem {
    /// <param name="backing">Backing future from which this subsystem will build itself.</param>
    /// <param name="readCached">Cached value. Tried to be read if backing is not completed.</param>
    /// <param name="mapper">Function that maps backing value to <see cref="MapResult"/> </param>
    /// <param name="name">Name used for logging.</param>
    public static IDelayedInitSubsystem<MapResult> a<Source, MapResult>(
      Future<Source> backing, Fn<Option<Source>> readCached,
      Fn<Source, Option<MapResult>> mapper, string name, ILog log
    ) => new DelayedInitSubsystem<Source, MapResult>(backing, readCached, mapper, name, log);
  }

  /// <summary>
  /// Completes future once, from the backing future's value or else a cached one, through mapper.
  /// </summary>
  public class DelayedInitSubsystem<Source, MapResult> :
    IDelayedInitSubsystem<MapResult>, ITryInitSubsystem {
    readonly Future<Source> backing;
    readonly Fn<Option<Source>> readCached;
    readonly Promise<MapResult> promise;
    readonly Fn<Source, Option<MapResult>> mapper;
    readonly string name;
    readonly ILog log;

    /// <summary>
    /// Whether the mapper returned none once. If this is set, we will never successfully init ourselves.
    /// </summary>
    bool mapperReturnedNone;

    public Future<MapResult> future { get; }

    public DelayedInitSubsystem(
      Future<Source> backing, Fn<Option<Source>> readCached,
      Fn<Source, Option<MapResult>> mapper, string name, ILog log
    ) {
      // future completes at most once, only from tryInit.
      future = Future<MapResult>.async(out promise);
      this.backing = backing;
      this.readCached = readCached;
      this.mapper = mapper;
      this.name = name;
      this.log = log;
    }

    /// <summary>
    /// Can be called repeatedly; does nothing once init succeeded or the mapper returned None.
    /// </summary>
    public void tryInit() {
      if (mapperReturnedNone) {
        if (log.isDebug) log.debug($"{name} not trying to init, mapper returned None before!");
      }
      else if (future.isCompleted) {
        if (log.isDebug) log.debug($"{name} already initialized!");
      }
      else
        foreach (
          var source in
          (backing.value || readCached()) // Checking backing already initialized as first cached.
        ) {
          if (log.isDebug) {
            var type = backing.value.isDefined ? "backing future" : "cache";
            log.debug($"Initializing {name} from {type}");
          }

          var result = mapper(source);
          if (result.isDefined) promise.complete(result.get);
          else mapperReturnedNone = true;
        }
    }
  }
}
