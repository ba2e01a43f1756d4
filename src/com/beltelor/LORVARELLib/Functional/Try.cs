/*
 * Holds either the result F.doTry got or the exception it caught; a null exception field marks
 * success, and both toEither and voidFold choose their branch on that alone.
 */
using System;

namespace com.beltelor.LORVARELLib.Functional {
  /// <summary>The result of a computation or the exception it threw.</summary>
  public struct Try<A> {
    readonly A value;
    readonly Exception exception;

    public Try(A value) {
      this.value = value;
      exception = null;
    }

    public Try(Exception exception) {
      value = default(A);
      this.exception = exception;
    }

    /// <summary>
    /// Right carries the value, Left the exception.
    /// </summary>
    public Either<Exception, A> toEither =>
      exception == null ? Either<Exception, A>.Right(value) : Either<Exception, A>.Left(exception);

    public void voidFold(Act<A> onValue, Act<Exception> onException) {
      if (exception == null) onValue(value);
      else onException(exception);
    }
  }
}
