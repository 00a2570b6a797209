using UnityEngine;

/// <summary>
/// The game's sounds, one AudioSource each, found by the clip's or the GameObject's name.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource[] sounds;

    void Awake()
    {
        instance = this;
    }

    public static void PlaySound(string name)
    {
        AudioSource source = Find(name);
        if (source != null)
            source.Play();
    }

    public static void StopSound(string name)
    {
        AudioSource source = Find(name);
        if (source != null)
            source.Stop();
    }

    // Null for an empty or unknown name, or when no SoundManager is in the scene.
    static AudioSource Find(string name)
    {
        if (instance == null || string.IsNullOrEmpty(name))
            return null;
        foreach (AudioSource source in instance.sounds)
        {
            if ((source.clip != null && source.clip.name == name) || source.gameObject.name == name)
                return source;
        }
        return null;
    }
}
