using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.Data {
  /// <summary>The player's country and, once known, postcode, with where they came from.</summary>
  public struct GeocodeResult {
    public enum Source { Service }

    public readonly Source source;
    public readonly string countryCode;
    public readonly Future<Option<string>> zipCode;

    public GeocodeResult(Source source, string countryCode, Future<Option<string>> zipCode) {
      this.source = source;
      this.countryCode = countryCode;
      this.zipCode = zipCode;
    }
  }
}
