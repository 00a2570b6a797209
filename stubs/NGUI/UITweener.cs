// Stand-in for NGUI's UITweener: the base of the tweens, playing a factor 0..1 over a duration.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    float direction = 1f;

    public void ResetToBeginning()
    {
        factor = 0f;
        Apply(0f);
    }

    public void PlayForward()
    {
        direction = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        direction = -1f;
        enabled = true;
    }

    // UI tweens run on unscaled time, so they also play while the game is slowed or paused.
    void Update()
    {
        factor = duration > 0f ? Mathf.Clamp01(factor + direction * Time.unscaledDeltaTime / duration) : (direction > 0f ? 1f : 0f);
        Apply(factor);
        if (factor == (direction > 0f ? 1f : 0f)) enabled = false;
    }

    protected abstract void Apply(float f);
}
