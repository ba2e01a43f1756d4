/*
 * Holds two URL lists, one for game and one for lorvarelGame; the single-argument constructor uses
 * the same list for both.
 */
using System.Collections.Immutable;

namespace Assets.Configuration {
  public struct ConfigUrls {
    public readonly ImmutableArray<string> game, lorvarelGame;

    public ConfigUrls(ImmutableArray<string> game, ImmutableArray<string> lorvarelGame) {
      this.game = game;
      this.lorvarelGame = lorvarelGame;
    }

    public ConfigUrls(ImmutableArray<string> both) : this(both, both) {}
  }
}
