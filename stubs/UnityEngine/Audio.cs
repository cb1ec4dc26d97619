// Stand-in for Unity's engine (UnityEngine): audio. Nothing sounds; playing and pausing are printed.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		/// <summary>A printed sound ends at once.</summary>
		public bool isPlaying { get { return false; } }

		public void Play ()
		{
			Debug.Log ("play: " + clip.name);
		}

		public void Pause ()
		{
			Debug.Log ("pause: " + clip.name);
		}
	}
}
