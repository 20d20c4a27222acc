using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween should play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Signed values let a direction multiply a tween's step; Reverse flips it.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Disable condition only works if the resulting value is at the beginning or end already.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction, so a condition compares directly with the finished direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Conditions that must be met for an action ot be performed on an object.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
