// Stand-in for Unity's audio components (Unity is not on this machine): no sound is made; the
// source keeps its settings and counts what was played so a test can see it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool ignoreListenerVolume;
        public bool isPlaying;
        public bool isPaused;

        // Records for tests: Play() calls, PlayOneShot() calls and the clips those played.
        public int playCount;
        public int oneShotCount;
        public List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() { playCount++; isPlaying = true; isPaused = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShotCount++; oneShots.Add(clip); }

        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }

        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
