using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Plays a clip at its volume, and nothing while the player has turned sound off.
    /// </summary>
    public class AudioPlayer
    {
        public void Play(AudioSource source, AudioClipHolder clip)
        {
            if (PrefsCenter.IsSoundOn) {
                source.PlayOneShot(clip.Clip, clip.Volume);
            }
        }
    }
}
