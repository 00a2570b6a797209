using UnityEngine;

public class IceEffect : MonoBehaviour {
    void OnEnable()
    {
        int X = 3 * 60;
        X *= Random.Range(0, 2);
        transform.eulerAngles = new Vector3(0, X, Random.Range(0, 360));
    }
}
