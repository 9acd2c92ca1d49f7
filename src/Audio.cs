/*
 * Plays a clip by creating a GameObject that holds an AudioSource and a GameSound; GameSound then
 * removes it once a non-looping clip stops. The group overload picks one of the group's clips at
 * random. While disabled, both overloads return null, so callers must allow for that.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds; while sound is off nothing plays.
/// </summary>
public static class Audio
{
    public static bool enabled = true;

    public static GameSound PlayClip(AudioGroup group, float volume = 1)
    {
        // Integer Random.Range excludes its upper bound, so every index of clips can be picked.
        return PlayClip(group.clips[Random.Range(0, group.clips.Length)], volume);
    }

    public static GameSound PlayClip(AudioClip clip, float volume = 1)
    {
        if (!enabled)
        {
            return null;
        }

        GameSound sound = new GameObject("Sound " + clip.name, typeof(AudioSource), typeof(GameSound)).GetComponent<GameSound>();
        sound.source = sound.GetComponent<AudioSource>();
        sound.source.clip = clip;
        sound.volume = volume;
        sound.source.Play();
        return sound;
    }
}
