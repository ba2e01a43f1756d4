/*
 * Provides an inspector entry naming an app part, whose name choices come from a static list
 * shared by every instance. An extension switches off entries whose name is not among the allowed
 * options.
 */
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;

namespace com.beltelor.LORVARELGame.BuildTools.Data {
  [System.Serializable]
  public class AppPartInfo : RestrictedNames, HasName, HasEnabled {
    public bool enabled;
    [Restrict("nameOptions")]
    public string name;

    public static List<string> inspectorNameOptions { get; set; }
    public List<string> nameOptions => inspectorNameOptions;

    public string _name => name;
    public bool _enabled { get => enabled; set => enabled = value; }
  }

  internal static class RestrictedNamesExts {
    public static void validateRestrictedNames(
      this IEnumerable<RestrictedNames> e, ICollection<string> options
    ) {
      // A null collection is accepted and left alone.
      if (e == null) return;
      foreach (var rn in e.Where(rn => !options.Contains(rn._name))) {
        // Entries are only disabled, not removed, so their chosen name stays in place.
        rn._enabled = false;
      }
    }
  }
}
