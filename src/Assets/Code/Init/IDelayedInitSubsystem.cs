using com.beltelor.LORVARELLib.Concurrent;

namespace Assets.Code.Init {
  /// <summary>A subsystem whose value arrives when it could be built.</summary>
  public interface IDelayedInitSubsystem<A> {
    Future<A> future { get; }
  }

  public interface ITryInitSubsystem {
    void tryInit();
  }
}
