// Stand-in for Unity's sound and animation components: AudioSource, AudioClip, AudioListener, the
// AudioMixer (keeps its exposed values by name), Animator and Animation (plays
// its clip for the clip's length on game time). No sound is made and nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioBehaviour : Behaviour { }
	public class AudioListener : AudioBehaviour { }
	public class AudioClip : Object { }

	/// <summary>Keeps its settings; isPlaying is the flag that Play/Pause/UnPause/Stop leave.</summary>
	public class AudioSource : AudioBehaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float spatialBlend;
		bool playing, paused;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; paused = false; }
		public void PlayScheduled(double time) { Play(); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Pause() { if (playing) { playing = false; paused = true; } }
		public void UnPause() { if (paused) { playing = true; paused = false; } }
		public void Stop() { playing = paused = false; }
	}

	public class AnimationClip : Object
	{
		/// <summary>Seconds; a clip that no file describes lasts one second.</summary>
		public float length = 1f;
	}

	/// <summary>Plays its clip for the clip's length (scaled game time); isPlaying is true meanwhile.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		bool playing;
		float endTime;
		public bool isPlaying { get { return playing && Time.time < endTime; } }
		public bool Play()
		{
			if (clip == null) return false;
			playing = true;
			endTime = Time.time + clip.length;
			return true;
		}
		public void Stop() { playing = false; }
	}

	/// <summary>No animation runs: the parameters the game sets are not kept.</summary>
	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { }
		public void SetInteger(string name, int value) { }
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Keeps the exposed parameters the game sets, by name; one not set yet reads 0 dB.</summary>
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { values.TryGetValue(name, out value); return true; }
	}
}
