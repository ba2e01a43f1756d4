/*
 * Lets outside code feed subscribers: push submits to every current one.
 */
namespace com.beltelor.LORVARELLib.Reactive {
  public class Subject<A> : Observable<A>, IObserver<A> {
    public void push(A value) => submit(value);
  }
}
