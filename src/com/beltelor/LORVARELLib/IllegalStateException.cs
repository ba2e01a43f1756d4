/*
 * Exception for states the code should never reach; the parameterless form uses a fixed message.
 */
using System;

namespace com.beltelor.LORVARELLib {
  class IllegalStateException : Exception {
    public IllegalStateException() : base("How did I get here?") {}
    public IllegalStateException(string message) : base(message) {}
  }
}
