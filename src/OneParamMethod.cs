/// <summary>
/// A method that takes one argument of type T and returns nothing.
/// </summary>
public delegate void OneParamMethod<T>(T param);
