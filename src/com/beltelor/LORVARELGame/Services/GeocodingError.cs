namespace com.beltelor.LORVARELGame.Services {
  /// <summary>Why geocoding failed; url is the geocoding service's.</summary>
  public interface GeocodingError {
    string url { get; }
  }
}
