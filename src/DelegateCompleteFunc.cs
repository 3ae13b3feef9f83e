/// <summary>
/// Called when an MBAnimation value tween finishes.
/// </summary>
public delegate void DelegateCompleteFunc();
