// Stand-in for DOTween's enums and delegates: Ease, LoopType, RotateMode, LogBehaviour, TweenCallback, DOGetter/DOSetter.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Unset means the default ease (OutQuad for tweeners, Linear for sequences)
	public enum Ease
	{
		Unset, Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}
