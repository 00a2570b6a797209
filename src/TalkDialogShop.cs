using UnityEngine;

/// <summary>
/// The shop tutorial: one dialog object per step.
/// </summary>
public class TalkDialogShop : MonoBehaviour
{
    // Set while the tutorial's free upgrade of PAUL is offered.
    public static bool tutUpgrade;
    public static TalkDialogShop Instance;
    public bool isPlaying;
    public GameObject[] steps;
    private int step;

    void Awake()
    {
        Instance = this;
    }

    // Setting the step shows that step's dialog and hides the others.
    public int Step
    {
        get { return step; }
        set
        {
            step = value;
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].SetActive(i == step);
            }
        }
    }
}
