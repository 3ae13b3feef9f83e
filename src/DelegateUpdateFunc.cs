/// <summary>
/// Called with the current value on every step of an MBAnimation value tween.
/// </summary>
public delegate void DelegateUpdateFunc(float value);
