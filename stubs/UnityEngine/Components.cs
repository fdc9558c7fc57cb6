// Stand-in of the Unity engine's built-in components, written for this project and not the real
// engine. Rendering, sound and physics are not rebuilt: each keeps the values the scripts set.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public enum TextAnchor { MiddleCenter }

	/// <summary>An orthographic camera.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		/// <summary>Pixels to world units: the screen's height spans twice orthographicSize.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public sealed class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public TextAnchor anchor;
	}

	public sealed class GUITexture : Behaviour
	{
		public Color color = Color.white;
		public Rect pixelInset;
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public sealed class Collider2D : Behaviour
	{
	}

	public sealed class ParticleSystem : Component
	{
		/// <summary>How often the particles were cleared.</summary>
		public int clears;

		public void Clear()
		{
			clears++;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public float pitch = 1;
		/// <summary>playing, paused or stopped.</summary>
		public string state = "stopped";

		public bool isPlaying { get { return state == "playing"; } }
		public void Play() { state = "playing"; }
		public void Pause() { state = "paused"; }
		public void Stop() { state = "stopped"; }
	}
}
