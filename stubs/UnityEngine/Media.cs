// Stand-in for the Unity engine's animation, sound, sprites and UI, not the engine: nothing is
// animated, played or drawn; the scripts' values are only kept.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}

		public void SetBool(string name, bool value)
		{
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
	}
}
