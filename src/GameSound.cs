using UnityEngine;

/// <summary>
/// A sound in the scene; one that doesn't loop removes itself once played.
/// </summary>
public class GameSound : MonoBehaviour
{
    public AudioSource source;

    public float volume
    {
        get { return source.volume; }
        set { source.volume = Mathf.Clamp01(value); }
    }

    void Update()
    {
        if (!source.loop && !source.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
