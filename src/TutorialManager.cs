using UnityEngine;

/// <summary>
/// The tutorial stage's state read by the special button.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;

    public bool canUseWp;

    public GameObject specialTut;

    private void Awake()
    {
        instance = this;
    }
}
