// The library's function and action types, in the global namespace so every file sees them.
public delegate R Fn<R>();
public delegate R Fn<A, R>(A a);
public delegate R Fn<A, B, R>(A a, B b);
public delegate void Act<A>(A a);
