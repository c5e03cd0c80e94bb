using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Tween can be enabled when you click on the object, if it's currently inactive.
	/// </summary>

	public enum EnableCondition { DoNothing, EnableThenPlay }
}
