// Stand-in for LeanTween, a third-party tweening library (not here): tweens advance with each frame's game time, set
// their values on the target's transform, renderers and UI graphics, and call their callbacks when due.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps every tween in one static list that Tick walks once a frame. On its first tick a tween
/// runs init, which for the Between helpers reads the start value at that moment. Each tick it then
/// applies the eased share of its duration that has passed, and ping-pong tweens reverse at each
/// end. A finished tween is removed from the list before its onComplete runs. Only eight of
/// LeanTween's ease types are defined here, far fewer than the library has.
/// </summary>
public enum LeanTweenType
{
	linear,
	easeInCubic,
	easeInOutCubic,
	easeInOutQuad,
	easeOutCirc,
	easeInOutSine,
	easeOutBack,
	easeOutQuint
}

public class LTBezierPath
{
	private readonly Vector3[] points;

	/// <summary>Groups of four points: start, first control, second control, end.</summary>
	public LTBezierPath(Vector3[] pts)
	{
		points = pts;
	}

	internal Vector3 Point(float t)
	{
		int segments = points.Length / 4;
		int i = Math.Min((int)(t * segments), segments - 1);
		float u = t * segments - i;
		Vector3 p0 = points[i * 4], c1 = points[i * 4 + 1], c2 = points[i * 4 + 2], p1 = points[i * 4 + 3];
		float v = 1f - u;
		return p0 * (v * v * v) + c1 * (3f * v * v * u) + c2 * (3f * v * u * u) + p1 * (u * u * u);
	}
}

public class LTDescr
{
	internal GameObject target;

	internal float duration;

	internal float passed;

	internal bool started;

	internal Action init;

	internal Action<float> apply;

	internal Action onComplete;

	internal LeanTweenType ease = LeanTweenType.linear;

	/// <summary>Halves left to play in ping-pong: -1 forever, 0 when not looping.</summary>
	internal int pingPongHalves;

	internal bool backwards;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setEaseInOutCubic() => setEase(LeanTweenType.easeInOutCubic);

	public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);

	public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);

	public LTDescr setEaseOutQuint() => setEase(LeanTweenType.easeOutQuint);

	public LTDescr setLoopPingPong()
	{
		pingPongHalves = -1;
		return this;
	}

	public LTDescr setLoopPingPong(int loops)
	{
		pingPongHalves = loops * 2;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	internal float Eased(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInCubic:
				return t * t * t;
			case LeanTweenType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
			case LeanTweenType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
			case LeanTweenType.easeOutCirc:
				return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
			case LeanTweenType.easeInOutSine:
				return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
			case LeanTweenType.easeOutBack:
				return 1f + 2.70158f * (float)Math.Pow(t - 1f, 3) + 1.70158f * (float)Math.Pow(t - 1f, 2);
			case LeanTweenType.easeOutQuint:
				return 1f - (float)Math.Pow(1f - t, 5);
			default:
				return t;
		}
	}
}

public static class LeanTween
{
	private static readonly List<LTDescr> tweens = new List<LTDescr>();

	internal static void Reset()
	{
		tweens.Clear();
	}

	/// <summary>Called by the player loop once a frame.</summary>
	internal static void Tick()
	{
		foreach (LTDescr tween in tweens.ToList())
		{
			if (!tweens.Contains(tween))
			{
				continue;
			}
			if (tween.target == null)
			{
				tweens.Remove(tween);
				continue;
			}
			if (!tween.started)
			{
				tween.started = true;
				tween.init?.Invoke();
			}
			tween.passed += Time.deltaTime;
			float ratio = tween.duration <= 0f ? 1f : Math.Min(tween.passed / tween.duration, 1f);
			tween.apply?.Invoke(tween.Eased(tween.backwards ? 1f - ratio : ratio));
			if (ratio < 1f)
			{
				continue;
			}
			if (tween.pingPongHalves != 0)
			{
				tween.backwards = !tween.backwards;
				tween.passed = 0f;
				if (tween.pingPongHalves > 0)
				{
					tween.pingPongHalves--;
				}
				if (tween.pingPongHalves != 0)
				{
					continue;
				}
			}
			tweens.Remove(tween);
			tween.onComplete?.Invoke();
		}
	}

	private static LTDescr Add(GameObject target, float time, Action init, Action<float> apply)
	{
		LTDescr tween = new LTDescr { target = target, duration = time, init = init, apply = apply };
		tweens.Add(tween);
		return tween;
	}

	private static LTDescr Between<T>(GameObject target, float time, Func<T> from, T to, Func<T, T, float, T> lerp, Action<T> set)
	{
		T start = default(T);
		return Add(target, time, () => start = from(), t => set(lerp(start, to, t)));
	}

	private static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

	private static Color Lerp(Color a, Color b, float t) => a + (b + a * -1f) * t;

	private static Color ObjectColor(GameObject go)
	{
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		return sprite != null ? sprite.color : go.GetComponent<Graphic>()?.color ?? Color.white;
	}

	private static void SetObjectColor(GameObject go, Color color)
	{
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			sprite.color = color;
		}
		Graphic graphic = go.GetComponent<Graphic>();
		if (graphic != null)
		{
			graphic.color = color;
		}
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(t => t.target == gameObject);
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(gameObject, delayTime, null, null).setOnComplete(callback);
	}

	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		return Between(gameObject, time, () => ObjectColor(gameObject).a, to, (a, b, t) => a + (b - a) * t, a =>
		{
			Color c = ObjectColor(gameObject);
			c.a = a;
			SetObjectColor(gameObject, c);
		});
	}

	public static LTDescr alpha(RectTransform rectTransform, float to, float time)
	{
		return alpha(rectTransform.gameObject, to, time);
	}

	public static LTDescr color(GameObject gameObject, Color to, float time)
	{
		return Between(gameObject, time, () => ObjectColor(gameObject), to, Lerp, c => SetObjectColor(gameObject, c));
	}

	public static LTDescr color(RectTransform rectTransform, Color to, float time)
	{
		return color(rectTransform.gameObject, to, time);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Between(gameObject, time, () => gameObject.transform.position, to, Lerp, p => gameObject.transform.position = p);
	}

	public static LTDescr move(GameObject gameObject, LTBezierPath to, float time)
	{
		return Add(gameObject, time, null, t => gameObject.transform.position = to.Point(t));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return Between(gameObject, time, () => gameObject.transform.localPosition.y, to, (a, b, t) => a + (b - a) * t, y =>
		{
			Vector3 p = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3(p.x, y, p.z);
		});
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Between(gameObject, time, () => gameObject.transform.localScale, to, Lerp, s => gameObject.transform.localScale = s);
	}

	public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
	{
		return scale(rectTransform.gameObject, to, time);
	}

	public static LTDescr scaleX(GameObject gameObject, float to, float time)
	{
		return Between(gameObject, time, () => gameObject.transform.localScale.x, to, (a, b, t) => a + (b - a) * t, x => gameObject.transform.localScale = new Vector3(x, gameObject.transform.localScale.y, gameObject.transform.localScale.z));
	}

	public static LTDescr scaleY(GameObject gameObject, float to, float time)
	{
		return Between(gameObject, time, () => gameObject.transform.localScale.y, to, (a, b, t) => a + (b - a) * t, y => gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, y, gameObject.transform.localScale.z));
	}

	public static LTDescr size(RectTransform rectTransform, Vector2 to, float time)
	{
		return Between<Vector3>(rectTransform.gameObject, time, () => rectTransform.sizeDelta, to, Lerp, s => rectTransform.sizeDelta = s);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, time, null, t => callOnUpdate(from + (to - from) * t));
	}

	public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
	{
		return Add(gameObject, time, null, t => callOnUpdate(Lerp(from, to, t)));
	}
}
