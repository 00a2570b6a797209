/*
 * Plays the named sound through SoundManager, skipping an empty name.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public string soundName;

    public void PlaySound()
    {
        if (soundName != string.Empty)
            SoundManager.PlaySound(soundName);
    }
}
