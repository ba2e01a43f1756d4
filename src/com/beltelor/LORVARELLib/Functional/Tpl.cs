/*
 * An immutable pair built by F.t; ToString prints it as (a, b).
 */
namespace com.beltelor.LORVARELLib.Functional {
  public struct Tpl<A, B> {
    public readonly A _1;
    public readonly B _2;

    public Tpl(A a, B b) {
      _1 = a;
      _2 = b;
    }

    public override string ToString() => $"({_1}, {_2})";
  }
}
