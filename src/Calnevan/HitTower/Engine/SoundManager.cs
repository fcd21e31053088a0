/*
 * Plays a UI sound clip through NGUI, at volume 0.5 unless one is given, and returns null without
 * playing when the clip is null.
 */
using UnityEngine;

namespace Calnevan.HitTower.Engine
{
    public class SoundManager
    {
        public static AudioSource PlaySound(AudioClip sound)
        {
            return (sound == null) ? null : NGUITools.PlaySound(sound, 0.5f);
        }
        
        public static AudioSource PlaySound(AudioClip sound, float volume)
        {
            return (sound == null) ? null : NGUITools.PlaySound(sound, volume);
        }
    }
}
