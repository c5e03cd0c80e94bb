/// <summary>
/// Callback type that takes one string argument.
/// </summary>
public delegate void TestDelegate(string sampleString);
