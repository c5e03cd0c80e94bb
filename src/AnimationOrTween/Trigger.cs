using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Various types of triggers -- the animation can start on click, hover, press, with a delay, etc.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// The True/False variants fire only for that state of hover, press, activate or select;
		/// the plain one fires for both.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
