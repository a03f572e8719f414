/// <summary>
/// Event or callback with no arguments.
/// </summary>
public delegate void ED_Void();
