/// <summary>
/// Callback that receives a single true-or-false result.
/// </summary>
public delegate void BoolDelegate(bool result);
