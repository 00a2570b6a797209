using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a reward icon flying from the tile that gave it to its counter.
/// </summary>
public class EffectSpawn : MonoBehaviour
{
    public static EffectSpawn instance;
    public GameObject coin, gem, stamina;
    public float duration = 0.5f;

    void Awake()
    {
        instance = this;
    }

    public void SpawnCoin(int value, Vector3 from, Vector3 to)
    {
        StartCoroutine(Fly(coin, from, to));
    }

    public void SpawnGem(int value, Vector3 from, Vector3 to)
    {
        StartCoroutine(Fly(gem, from, to));
    }

    public void SpawnStamina(int value, Vector3 from, Vector3 to)
    {
        StartCoroutine(Fly(stamina, from, to));
    }

    // The icon is a copy of the prefab, moved from "from" to "to" and removed on arrival.
    IEnumerator Fly(GameObject prefab, Vector3 from, Vector3 to)
    {
        GameObject icon = Instantiate(prefab, transform);
        icon.SetActive(true);
        for (float t = 0; t < 1f; t += Time.deltaTime / duration)
        {
            icon.transform.position = Vector3.Lerp(from, to, t);
            yield return null;
        }
        Destroy(icon);
    }
}
