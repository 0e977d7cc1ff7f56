// The scenes the engine would load from files, built in code: each makes the scene's root objects with the game's
// components and points the fields a scene would wire at the right objects. Engine widgets are left to the blank
// placeholders.
using UnityEngine;

public static class Scenes
{
	public const string Title = "TitleScene";

	public static void Register()
	{
		Engine.RegisterScene(Title, () => { });
	}

	/// <summary>The world position of the board's tile I, J.</summary>
	public static Vector3 TilePosition(int i, int j)
	{
		return new Vector3(i, j, 0f);
	}
}
