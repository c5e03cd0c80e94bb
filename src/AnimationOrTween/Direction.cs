namespace AnimationOrTween
{
	/// <summary>
	/// When you use Activate events, the value you specify can be Toggle, Forward, or Reverse.
	/// </summary>

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
