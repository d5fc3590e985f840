/// <summary>
/// Callback type that passes one float and returns nothing.
/// </summary>
public delegate void SendValue(float value);
