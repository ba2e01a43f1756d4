/*
 * Provides an inspector entry for a define symbol with an active flag and a build suffix.
 * onValidate fills the shared static name options from AvailableDefines, then deactivates any
 * entry whose define is not among them.
 */
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.Serialization;
using static com.beltelor.LORVARELLib.Functional.F;

namespace com.beltelor.LORVARELGame.BuildTools.Data {
  [System.Serializable]
  public class DefineInfo : RestrictedNames, HasName, HasEnabled, HasDefine {
    public static List<string> inspectorNameOptions {
      get; set;
    }
    public List<string> nameOptions => inspectorNameOptions;

    public string _name => define;
    public bool _enabled { get => active; set => active = value; }
    public string _define => define;

    /// <summary>
    /// Unity loads data serialized under the field name "enabled" into this field.
    /// </summary>
    [FormerlySerializedAs("enabled")]
    [Descriptor("Active?", "Does build script look at this element?")]
    public bool active = true;

    [Restrict("nameOptions")]
    public string define = "";

    public string buildSuffix = "";
  }

  public static class DefineInfoExts {
    public static void onValidate(this DefineInfo[] defines, AvailableDefines availableDefines) {
      if (defines == null) return;

      // With no AvailableDefines the option list is empty, so every entry fails the Contains check
      // and is deactivated.
      var defineNames = availableDefines == null
        ? emptyList<string>()
        : availableDefines.availableDefines.Select(d => d.name).ToList();

      // Static, so the list is shared by all DefineInfo instances.
      DefineInfo.inspectorNameOptions = defineNames;
      defines.validateRestrictedNames(defineNames);
    }
  }
}
