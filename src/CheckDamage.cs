/*
 * Trigger that damages the player when a collider tagged Player enters.
 */
using UnityEngine;

public class CheckDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
            PlayerController.instance.GetDamage();
    }
}
