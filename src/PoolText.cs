using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating notice labels, reused once they have risen and gone.
/// </summary>
public class PoolText : MonoBehaviour
{
    public static PoolText instance;

    /// <summary>
    /// A label prefab; copies are kept under this object.
    /// </summary>
    public UILabel textPrefab;

    private List<UILabel> labels = new List<UILabel>();

    private void Awake()
    {
        instance = this;
    }

    public void SpawnTextNoti(Vector3 position, string text, Color color)
    {
        UILabel label = labels.Find(x => !x.gameObject.activeSelf);
        if (label == null)
        {
            label = Instantiate(textPrefab.gameObject).GetComponent<UILabel>();
            label.transform.SetParent(transform);
            labels.Add(label);
        }
        label.text = text;
        label.color = color;
        label.transform.position = position;
        label.gameObject.SetActive(true);
        StartCoroutine(Float(label));
    }

    /// <summary>
    /// Rises one unit in one second, then hides.
    /// </summary>
    private IEnumerator Float(UILabel label)
    {
        for (float t = 0f; t < 1f; t += Time.deltaTime)
        {
            label.transform.position += Vector3.up * Time.deltaTime;
            yield return null;
        }
        label.gameObject.SetActive(false);
    }
}
