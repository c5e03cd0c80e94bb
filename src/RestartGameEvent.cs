/// <summary>
/// Callback type for GameSceneManager's static restart event.
/// </summary>
public delegate void RestartGameEvent();
