// Stand-in for the engine's art, renderers, particles, camera, audio and 2D lights (the engine is not here): they hold
// their values and draw or play nothing. A clip "plays" for its length in game time.
using System;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; a blank clip lasts one second.</summary>
		public float length = 1f;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		public int sortingOrder;

		public Material material = new Material();

		public Bounds bounds => new Bounds(transform.position, Vector3.one);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public Color color = Color.white;

		public bool flipX;
	}

	public class SpriteMask : Renderer
	{
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		public float startWidth = 1f;

		public float endWidth = 1f;

		public Color startColor = Color.white;

		public Color endColor = Color.white;

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class TrailRenderer : Renderer
	{
		public Color startColor = Color.white;

		public Color endColor = Color.white;
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxGradient
		{
			public Color color;

			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
		}

		/// <summary>Like the engine's module: a handle whose setters write through to its system.</summary>
		public struct MainModule
		{
			internal ParticleSystem system;

			public MinMaxGradient startColor
			{
				get { return system.startColor; }
				set { system.startColor = value; }
			}
		}

		internal MinMaxGradient startColor = Color.white;

		public bool isPlaying;

		public MainModule main => new MainModule { system = this };

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Camera : Behaviour
	{
		private static Camera current;

		/// <summary>The scene's first camera; one is made, and kept, when the scene has none.</summary>
		public static Camera main
		{
			get
			{
				if (current == null)
				{
					current = Object.FindObjectOfType<Camera>();
				}
				if (current == null)
				{
					current = new GameObject("Main Camera").AddComponent<Camera>();
					Object.DontDestroyOnLoad(current);
				}
				return current;
			}
		}

		/// <summary>Screen and world coordinates are the same here.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public float volume = 1f;

		public float pitch = 1f;

		public bool loop;

		private float startedAt = -1f;

		public bool isPlaying => startedAt >= 0f && clip != null && (loop || Engine.time - startedAt < clip.length);

		public void Play()
		{
			startedAt = Engine.time;
		}

		public void Stop()
		{
			startedAt = -1f;
		}
	}
}

namespace UnityEngine.Experimental.Rendering.Universal
{
	public class Light2D : Behaviour
	{
		public float intensity = 1f;

		public Color color = Color.white;
	}
}
