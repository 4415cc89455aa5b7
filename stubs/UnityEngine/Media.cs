// Stand-in for Unity's media and camera: nothing is drawn or heard; the log says what happened.
namespace UnityEngine
{
	public class Sprite : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	/// <summary>
	/// Every clip lasts 1 second in this stub, unlike Unity, where the read-only length comes from
	/// the clip itself.
	/// </summary>
	public class AnimationClip : Object { public float length = 1; }
	public class Camera : Behaviour
	{
		public static Camera main => Scene.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();
	}

	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Sound(clip, volume, loop);
		}

		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) => Sound(oneShot, volume * volumeScale, false);

		void Sound(AudioClip sound, float level, bool looping)
		{
			if (!mute && sound != null) Debug.Log("sound: " + sound.name + (looping ? " (loop)" : "") + " at " + level);
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string trigger) => Debug.Log("animator " + name + ": " + trigger);
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip = new AnimationClip();
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Debug.Log("animation " + name + ": play");
		}

		public void Stop() => isPlaying = false;
	}
}
