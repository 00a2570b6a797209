using System.Collections;
using UnityEngine;

/// <summary>
/// The stage's state: played from Start until the player dies.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    /// <summary>
    /// Set by the daily challenge board before the stage loads.
    /// </summary>
    public static bool IsDailyQuest;

    public bool IsStart;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        IsStart = true;
    }

    /// <summary>
    /// A short slow motion; it ends on unscaled time so the slowed clock can't stretch it.
    /// </summary>
    public void SlowDown()
    {
        StopAllCoroutines();
        StartCoroutine(SlowMotion());
    }

    private IEnumerator SlowMotion()
    {
        Time.timeScale = 0.3f;
        for (float t = 0f; t < 0.5f; t += Time.unscaledDeltaTime)
        {
            yield return null;
        }
        // Game over keeps its own slow motion.
        if (IsStart)
        {
            Time.timeScale = 1f;
        }
    }
}
