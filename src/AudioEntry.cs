using UnityEngine;

/// <summary>
/// One clip of the generated audio list, played one-shot through a shared source.
/// </summary>
public class AudioEntry
{
    private static AudioSource s_Source;
    private readonly AudioClip clip;

    public AudioEntry(string path)
    {
        // The clips are art that does not ship: a blank clip named after its path stands in.
        this.clip = new AudioClip { name = path };
    }

    public void Play()
    {
        this.PlayOverLay(1);
    }

    /// <summary>
    /// Plays over whatever else sounds, at volume (0 to 1).
    /// </summary>
    public void PlayOverLay(float volume)
    {
        if (!s_Source)
            s_Source = new GameObject("Audio").AddComponent<AudioSource>();
        s_Source.PlayOneShot(this.clip, volume);
    }
}
