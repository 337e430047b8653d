// Stands in for the Unity engine: drawing, sound and animation, which only keep their state.
using System;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>A simple perspective projection from the camera's transform.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z, w = h * Screen.width / Screen.height;
			return new Vector3(0.5f + p.x / w / 2, 0.5f + p.y / h / 2, p.z);
		}
	}

	public class Animator : Behaviour
	{
		public string state;
		public void CrossFade(string stateName, float transitionDuration) => state = stateName;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		public float volume = 1f, pitch = 1f, dopplerLevel = 1f;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// Does nothing in this stub, while Unity plays the clip once through this source.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(1920, 1080);
	}
}
