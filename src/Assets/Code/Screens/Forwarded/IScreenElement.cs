using Assets.Code.Models;

namespace Assets.Code.Screens.Forwarded {
  /// <summary>A part of a forwarded screen, given the screen's world after the screen's own init.</summary>
  public interface IScreenElement {
    void init(WorldModel world);
  }
}
