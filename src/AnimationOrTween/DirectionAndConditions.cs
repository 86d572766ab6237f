/*
 * Tween playback settings; direction and disable values share signs, with -1 for reverse and 1 for
 * forward.
 */
namespace AnimationOrTween {

	public enum Direction {
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	public enum DisableCondition {
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}

	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay = 1
	}
}
