/// <summary>
/// Callback with one untyped argument, which each handler must cast itself.
/// </summary>
public delegate void ObjectDelegate(object param);
