/*
 * Euclidean distance between points (x1, y1) and (x2, y2); for example, (0,0) to (3,4) gives 5.
 */
using UnityEngine;

public static class MathfExt
{
	public static float Distance(float x1, float y1, float x2, float y2)
	{
		float xDif = (x2 - x1);
		float yDif = (y2 - y1);

		return Mathf.Sqrt((xDif * xDif) + ((yDif * yDif)));
	}
}
