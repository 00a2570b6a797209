using UnityEngine;

public class lightScript : MonoBehaviour {
    private bool Impact;
    public float Sqr;

	// Use this for initialization
	void Start () {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7;
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0 ? -1 : 1);
    }

    // Update is called once per frame
    void Update () {
        if (Impact == true)
        {
            gameObject.GetComponent<Light>().intensity -= 1 / Time.deltaTime * Sqr * 0.0001f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
