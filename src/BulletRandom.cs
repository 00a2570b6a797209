/*
 * Each time it is enabled, shows one of the image objects, chosen at random, and hides the rest.
 */
using System;
using UnityEngine;

public class BulletRandom : MonoBehaviour
{
    private void OnEnable()
    {
        int num = UnityEngine.Random.Range(0, this.images.Length);
        for (int i = 0; i < this.images.Length; i++)
        {
            this.images[i].SetActive(i == num);
        }
    }

    public GameObject[] images;
}
