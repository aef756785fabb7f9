using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Plays each sound on an object of its own that is destroyed once the clip has played.
    /// </summary>
    public static class SoundManager
    {
        public static AudioSource Play(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var sound = new GameObject("Sound");
            sound.transform.position = position;
            var source = sound.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(sound, clip.length);
            return source;
        }

        public static AudioSource Play(AudioClip clip, float volume)
        {
            return Play(clip, Vector3.zero, volume);
        }
    }
}
