// Stand-in for the Unify wiki's Interpolate script: the easing curves (Penner's Quad, Cubic, Quart,
// Quint, Sine, Expo and Circ, each In, Out and InOut, plus Linear) as functions of
// (start, distance, elapsed, duration), elapsed clamped to [0, duration].
using System;
using UnityEngine;

public static class Interpolate
{
	// Serialized as ints in scenes: the order must not change.
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,
		EaseInQuart,
		EaseOutQuart,
		EaseInOutQuart,
		EaseInQuint,
		EaseOutQuint,
		EaseInOutQuint,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseInExpo,
		EaseOutExpo,
		EaseInOutExpo,
		EaseInCirc,
		EaseOutCirc,
		EaseInOutCirc,
	}

	public delegate float Function(float start, float distance, float elapsedTime, float duration);

	// The "in" curve of each family, in EaseType order, over progress p in [0, 1].
	static readonly Func<float, float>[] s_in =
	{
		p => p * p,
		p => p * p * p,
		p => p * p * p * p,
		p => p * p * p * p * p,
		p => 1f - Mathf.Cos(p * Mathf.PI / 2f),
		p => p <= 0f ? 0f : Mathf.Pow(2f, 10f * (p - 1f)),
		p => 1f - Mathf.Sqrt(1f - p * p),
	};

	public static Function Ease(EaseType type)
	{
		if (type == EaseType.Linear) return Curve(p => p);
		Func<float, float> ease = s_in[((int)type - 1) / 3];
		switch (((int)type - 1) % 3)
		{
			case 0:
				return Curve(ease);
			case 1:
				// Out is In mirrored: it starts fast and settles.
				return Curve(p => 1f - ease(1f - p));
			default:
				// InOut runs In over the first half and Out over the second.
				return Curve(p => p < 0.5f ? ease(2f * p) / 2f : 1f - ease(2f - 2f * p) / 2f);
		}
	}

	static Function Curve(Func<float, float> curve)
	{
		return (start, distance, elapsedTime, duration) =>
		{
			if (duration <= 0f) return start + distance;
			float p = Mathf.Clamp(elapsedTime, 0f, duration) / duration;
			return start + distance * curve(p);
		};
	}
}
