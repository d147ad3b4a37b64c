namespace AnimationOrTween
{
	/// <summary>
	/// All the triggers included in AnimationOrTween. If you don't see a trigger you are looking for here,
	/// look in UIButton(), UIToggle(), UIDragObject(), and the likes. There you will see them call a function
	/// called Toggle() or Trigger() -- that's where the actual calls take place. You can easily implement your
	/// own checks such as double-click or multi-finger-click checks this way.
	/// </summary>

	public enum Trigger
	{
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
	
	/// <summary>
	/// What to do when the animation finishes playing?
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values share Direction's signs (-1 reverse, 1 forward), with zero meaning no disable, so
		/// keep the two enums in step if either changes.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Condition that must be met before the tween will advance with its animation.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Which direction the tween should play in? Or base it on whether the state is active?
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Signed values let a direction double as a sign; Toggle is zero and carries no direction
		/// of its own.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
