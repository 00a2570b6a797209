/*
 * Each enable picks a yaw of 0 or 180 degrees and a random roll.
 */
using UnityEngine;

public class IceEffect : MonoBehaviour {
    void OnEnable()
    {
        int angleY = 3 * 60;
        angleY *= Random.Range(0, 2);
        transform.eulerAngles = new Vector3(0, angleY, Random.Range(0, 360));
    }
}
