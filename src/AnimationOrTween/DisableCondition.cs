namespace AnimationOrTween
{
	/// <summary>
	/// When an animation gets finished playing, it can automatically disable the tweened object.
	/// </summary>

	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}
