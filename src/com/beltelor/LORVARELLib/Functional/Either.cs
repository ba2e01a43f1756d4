namespace com.beltelor.LORVARELLib.Functional {
  /// <summary>A left value (by convention the failure) or a right one.</summary>
  public struct Either<A, B> {
    public readonly Option<A> leftValue;
    public readonly Option<B> rightValue;

    Either(Option<A> left, Option<B> right) {
      leftValue = left;
      rightValue = right;
    }

    public static Either<A, B> Left(A a) => new Either<A, B>(F.some(a), F.none<B>());
    public static Either<A, B> Right(B b) => new Either<A, B>(F.none<A>(), F.some(b));

    public C fold<C>(Fn<A, C> onLeft, Fn<B, C> onRight) =>
      leftValue.isDefined ? onLeft(leftValue.get) : onRight(rightValue.get);
    public Either<C, B> mapLeft<C>(Fn<A, C> f) => fold(a => Either<C, B>.Left(f(a)), Either<C, B>.Right);
    public Either<A, C> mapRight<C>(Fn<B, C> f) => flatMapRight(b => Either<A, C>.Right(f(b)));
    public Either<A, C> flatMapRight<C>(Fn<B, Either<A, C>> f) => fold(Either<A, C>.Left, f);

    public override string ToString() => fold(a => $"Left({a})", b => $"Right({b})");
  }

  public static class EitherExts {
    /// <summary>Joins an outer left, widened to the inner left type, with the inner either.</summary>
    public static Either<A, B> flatten<A, AA, B>(this Either<AA, Either<A, B>> e) where AA : A =>
      e.fold(aa => Either<A, B>.Left(aa), inner => inner);
  }
}
