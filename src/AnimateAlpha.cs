/*
 * Loops this object's alpha back and forth toward targetAlpha every period seconds with sine
 * easing, starting on Start.
 */
using UnityEngine;

public class AnimateAlpha : MonoBehaviour
{
	public float period = 1f;
	public float targetAlpha;

	private void Start()
	{
		LeanTween
			.alpha(this.gameObject, targetAlpha, period)
			.setEaseInOutSine()
			.setLoopPingPong();
	}
}
