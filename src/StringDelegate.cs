/// <summary>
/// Callback type for handlers that take one string argument.
/// </summary>
public delegate void StringDelegate(string s);
