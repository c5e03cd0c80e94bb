/// <summary>
/// Callback type with no arguments, raised when a cake is missed.
/// </summary>
public delegate void MissedCakeEvent();
