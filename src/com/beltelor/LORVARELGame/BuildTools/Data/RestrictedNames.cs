namespace com.beltelor.LORVARELGame.BuildTools.Data {
  public interface HasName { string _name { get; } }
  public interface HasEnabled { bool _enabled { get; set; } }
  public interface HasDefine { string _define { get; } }

  /// <summary> An entry whose name must be one of the offered options. </summary>
  public interface RestrictedNames : HasName, HasEnabled { }
}
