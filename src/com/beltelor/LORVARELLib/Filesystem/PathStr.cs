using System.IO;

namespace com.beltelor.LORVARELLib.Filesystem {
  /// <summary>A file system path; <c>/</c> joins a child with the platform's separator.</summary>
  public struct PathStr {
    public readonly string path;

    public PathStr(string path) { this.path = path; }

    public static PathStr operator /(PathStr p, string child) => new PathStr(Path.Combine(p.path, child));
    public static implicit operator string(PathStr p) => p.path;

    /// <summary>With forward slashes only, e.g. for Gradle files.</summary>
    public string unixString => path.Replace('\\', '/');

    public override string ToString() => path;
  }
}
