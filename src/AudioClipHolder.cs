/*
 * Pairs an inspector-set clip with its playback volume, kept within 0 to 1, which AudioPlayer
 * passes to PlayOneShot.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    [Serializable]
    public class AudioClipHolder
    {
        [SerializeField] private AudioClip clip = null;
        [Range(0, 1)]
        [SerializeField] private float volume = 1f;

        public AudioClip Clip { get { return clip; } }
        public float Volume { get { return volume; } }
    }
}
