using UnityEngine;

public class lightScript : MonoBehaviour {
    private bool Impact;
    public float Sqr;

	// Use this for initialization
	void Start () {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7;
        // Sqr is the signed square of the intensity, 7 × 7 = 49.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
    }

    // Update is called once per frame
    void Update () {
        if (Impact == true)
        {
            // Per second as the old per-frame step gave it at 60 fps (60 * 60 * 0.0001), whatever the frame rate.
            gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.36f;
            // Falling from 7 at 49 × 0.36 = 17.64 per second, the light reaches zero after about
            // 0.4 s and the object is destroyed.
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
