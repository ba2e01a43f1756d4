using System;

namespace com.beltelor.LORVARELLib.validations {
  /// <summary>Marks an array field that must hold at least one element.</summary>
  [AttributeUsage(AttributeTargets.Field)]
  public class NonEmptyAttribute : Attribute {}
}
