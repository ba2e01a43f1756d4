// Stand-in for the Advanced Inspector editor extension: its attributes only mark fields and methods
// for the Unity editor's inspector, which does not run here.
using System;

namespace AdvancedInspector {
  public enum HelpType { Information }
  public enum TextFieldType { Area }

  [AttributeUsage(AttributeTargets.All)] public class InspectAttribute : Attribute {
    public InspectAttribute() { }
    public InspectAttribute(string condition) { }
  }
  [AttributeUsage(AttributeTargets.All)] public class ReadOnlyAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.All)] public class CreateDerivedAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.All)] public class ExpandableAttribute : Attribute {
    public ExpandableAttribute(bool expandable) { }
  }
  /// <summary>
  /// Name and priority are dropped in this stub, so reflection cannot read them back, unlike
  /// Advanced Inspector's GroupAttribute, which keeps them; only Expandable is stored.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)] public class GroupAttribute : Attribute {
    public bool Expandable { get; set; }
    public GroupAttribute(string name, int priority = 0) { }
  }
  [AttributeUsage(AttributeTargets.All)] public class DescriptorAttribute : Attribute {
    public DescriptorAttribute(string name, string description) { }
  }
  [AttributeUsage(AttributeTargets.All)] public class HelpAttribute : Attribute {
    public HelpAttribute(HelpType type, string message) { }
  }
  [AttributeUsage(AttributeTargets.All)] public class AdvancedInspectorAttribute : Attribute {
    public AdvancedInspectorAttribute(bool inspectDefaultItems) { }
  }
  [AttributeUsage(AttributeTargets.All)] public class TextFieldAttribute : Attribute {
    public TextFieldAttribute(TextFieldType type) { }
  }
  [AttributeUsage(AttributeTargets.All)] public class RestrictAttribute : Attribute {
    public RestrictAttribute(string method) { }
  }
}
