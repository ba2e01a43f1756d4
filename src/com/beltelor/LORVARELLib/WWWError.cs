/*
 * Wraps a failed WWW request so its error can be passed around and printed as WWWError[message].
 * The error text is read from the request each time it is requested.
 */
using System;
using UnityEngine;

namespace com.beltelor.LORVARELLib {
  public struct WWWError {
    public readonly WWW www;
    public string error { get { return this.www.error; } }

    public WWWError(WWW www) {
      this.www = www;
    }

    public override string ToString() {
      return $"{nameof(WWWError)}[{error}]";
    }
  }
}
