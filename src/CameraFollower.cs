/*
 * Follows a target horizontally with a dead zone, keeping the view inside the background, and each
 * LateUpdate eases the orthographic size toward a goal. OnGameOver and OnVictory shrink that goal.
 * Game over also fades in the grayscale effect and slows time. All easing uses unscaled time, so
 * it keeps moving while time is slowed.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CameraFollower : MonoBehaviour
{
    public static CameraFollower instance;
    public Transform target;
    public Camera playerCamera;

    public Grayscale effectScr;
    public float smooth;

    /// <summary>
    /// Camera x is kept within ±(BG_SIZE - half view width), so the view edges stay within
    /// ±BG_SIZE.
    /// </summary>
    private const float BG_SIZE = 8.32f;
    private float distance;

    private Camera cam;
    private float screenRate;

    private float camPosY;

    /// <summary>
    /// Dead zone: the camera moves only when the target is more than range away from its x; game
    /// over sets it to 0.
    /// </summary>
    float range = 1f;

    float orthogrSize = 3.6f;
    void Start () {
        instance = this;
        cam = GetComponent<Camera>();
        screenRate = (float)Screen.width / Screen.height;
    }

    public void CaculateCamera()
    {
        if (cam.orthographicSize != orthogrSize)
        {
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, orthogrSize, Time.unscaledDeltaTime * smooth);
            playerCamera.orthographicSize = cam.orthographicSize;
        }
        // Example: size 3.6 on a 16:9 screen gives width 6.4 and distance 1.92; size 2 gives about
        // 3.56 and 4.76.
        float width = cam.orthographicSize * screenRate;
        distance = BG_SIZE - width;

        // Ties y to size, e.g. 0 at 3.6 and -1.6 at 2, so the bottom edge stays at -3.6.
        camPosY = cam.orthographicSize - 3.6f;
    }

    public void OnGameOver()
    {
        orthogrSize = 2;
        playerCamera.gameObject.SetActive(true);
        LeanTween.value(gameObject, 0, 1, 2f).setOnUpdate((float value) =>
        {
            effectScr._EffectAmount = value;
        }).setIgnoreTimeScale(true);

        LeanTween.value(gameObject, 0.5f, 0.2f, 2f).setOnUpdate((float value) =>
        {
            // Time scale goes from 0.5 down to 0.2 over 2 unscaled seconds.
            Time.timeScale = value;
        }).setIgnoreTimeScale(true);
        range = 0;
    }

    public void OnVictory()
    {
        orthogrSize = 2;
    }

	void LateUpdate ()
    {
        CaculateCamera();
        if (target != null)
        {
            if (target.position.x > transform.position.x + range)
            {
                // At the edge the method returns early, which skips the vertical ease for that
                // frame.
                if (transform.position.x >= distance) return;
                transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x - range, camPosY, -50), Time.unscaledDeltaTime * smooth);
                if (transform.position.x > distance)
                    transform.position = new Vector3(distance, camPosY, -50);
            }
            else if (target.position.x < transform.position.x - range)
            {
                if (transform.position.x <= -distance) return;
                transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x + range, camPosY, -50), Time.unscaledDeltaTime * smooth);
                if (transform.position.x < -distance)
                    transform.position = new Vector3(-distance, camPosY, -50);
            }
        }
        // Eases y toward camPosY every frame, keeping x and z = -50.
        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, camPosY, -50), Time.unscaledDeltaTime * smooth);
    }
}
