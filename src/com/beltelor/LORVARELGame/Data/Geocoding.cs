/*
 * Value types for geocoding: the raw answer from the geocoding service, and a generic pairing of
 * any value with the URL it came from.
 */
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.Data {
  public struct GeocoderServiceResult {
    public readonly string ip;
    public readonly string countryCode;
    public readonly Option<string> zipCode;

    public GeocoderServiceResult(
      string ip, string countryCode, Option<string> zipCode
    ) {
      this.ip = ip;
      this.countryCode = countryCode;
      this.zipCode = zipCode;
    }

    /// <summary>
    /// Tags the result as coming from the service and passes the optional zip on as a future.
    /// </summary>
    public GeocodeResult toGeocodeResult =>
      new GeocodeResult(
        GeocodeResult.Source.Service, countryCode, zipCode.toFuture()
      );

    public override string ToString() =>
      $"{nameof(GeocoderServiceResult)}[" +
      $"{nameof(ip)}={ip}, " +
      $"{nameof(countryCode)}={countryCode}, " +
      $"{nameof(zipCode)}={zipCode}]";
  }

  public static class WithUrl {
    /// <summary>
    /// Lets callers write WithUrl.a(x, url) with A inferred from x.
    /// </summary>
    public static WithUrl<A> a<A>(A value, string url) {
      return new WithUrl<A>(value, url);
    }
  }

  public struct WithUrl<A> {
    public readonly A value;
    public readonly string url;

    public WithUrl(A value, string url) {
      this.value = value;
      this.url = url;
    }

    public override string ToString() =>
      $"{nameof(WithUrl)}[url={url}, {value}]";
  }
}
