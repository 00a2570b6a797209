using UnityEngine;

/// <summary>
/// Colours its particle system between two colours.
/// </summary>
public class ParticleColor : MonoBehaviour
{
    public void InitColor(Color a, Color b)
    {
        // Each spawn picks its own shade between the two.
        GetComponent<ParticleSystem>().startColor = Color.Lerp(a, b, Random.value);
    }
}
