/*
 * Spawns chosenEffect at this object's position, destroys it after loopTimeLimit seconds and then
 * starts again, so one copy is alive at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class loopScript : MonoBehaviour
{
    public GameObject chosenEffect;
    public float loopTimeLimit = 2f;

    // Use this for initialization
    void Start()
    {
        PlayEffect();
    }

    public void PlayEffect()
    {
        StartCoroutine("EffectLoop");
    }

    private IEnumerator EffectLoop()
    {
        GameObject effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation);

        yield return new WaitForSeconds(loopTimeLimit);

        Destroy(effectPlayer);
        PlayEffect();
    }
}
