using UnityEngine;

/// <summary>
/// The clips of one sound; each play picks one.
/// </summary>
[System.Serializable]
public class AudioGroup
{
    public AudioClip[] clips;
}
