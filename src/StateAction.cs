/// <summary>
/// Action states: idle, running or transforming.
/// </summary>
public enum StateAction
{
    Idle,
    Running,
    Transforming
}
