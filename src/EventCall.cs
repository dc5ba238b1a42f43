/// <summary>
/// Callback that a SelfTimer calls with its parameter when its countdown ends.
/// </summary>
public delegate void EventCall(object param);
