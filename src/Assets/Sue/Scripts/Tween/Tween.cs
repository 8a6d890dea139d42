namespace AnimationOrTween
{
/// <summary>
/// Direction in which to play the tween.
/// </summary>

public enum Direction
{
	/// <summary>
	/// Reverse and Forward are opposite signs, with Toggle at 0 between them.
	/// </summary>
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}

/// <summary>
/// Disable condition type can be used to specify whether an object should be disabled if the tween plays in the specified direction.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// These values mirror Direction: disable after the reverse (-1) or forward (1) play.
	/// </summary>
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}

/// <summary>
/// Enable condition type can be used to specify whether an object's disabled state must be checked for the event to be processed.
/// </summary>

public enum EnableCondition
{
	/// <summary>
	/// With EnableThenPlay, a disabled target is enabled before the tween plays.
	/// </summary>
	DoNothing = 0,
	EnableThenPlay = 1,
}

/// <summary>
/// The triggers you can use to activate a tween.
/// </summary>

public enum Trigger
{
	/// <summary>
	/// Values are explicit, so stored settings keep their meaning even if members are reordered.
	/// </summary>
	OnClick = 0,						// Script event required: OnClick().
	OnHover = 1,						// Script event required: OnHover(bool isOver).
	OnPress = 2,						// Script event required: OnPress(bool pressed).
	OnHoverTrue = 3,					// Script event required: OnHover(bool isOver).
	OnHoverFalse = 4,					// Script event required: OnHover(bool isOver).
	OnPressTrue = 5,					// Script event required: OnPress(bool pressed).
	OnPressFalse = 6,					// Script event required: OnPress(bool pressed).
	OnActivate = 7,						// Script event required: OnActivate(bool isActive).
	OnActivateTrue = 8,					// Script event required: OnActivate(bool isActive).
	OnActivateFalse = 9,				// Script event required: OnActivate(bool isActive).
	OnDoubleClick = 10,					// Script event required: OnDoubleClick().
	OnSelect = 11,						// Script event required: OnSelect(bool isSelected).
	OnSelectTrue = 12,					// Script event required: OnSelect(bool isSelected).
	OnSelectFalse = 13,					// Script event required: OnSelect(bool isSelected).
}

} // namespace AnimationOrTween
