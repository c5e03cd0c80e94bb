/// <summary>
/// States of a round, stepped through by GameSceneManager's start, pause and end methods.
/// </summary>
public enum GameState
{
	StartGame,
	WillBeginRound,
	BeginRound,  
	Playing,
	Pause,
    EndRound,
	GameOver
}
