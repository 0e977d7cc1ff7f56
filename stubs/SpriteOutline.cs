// Stand-in for a third-party sprite outline component (not here): it holds its colour and draws nothing.
using UnityEngine;

public class SpriteOutline : MonoBehaviour
{
	public Color color = Color.white;

	public bool outlined;

	public void Regenerate()
	{
		outlined = true;
	}

	public void Clear()
	{
		outlined = false;
	}
}
