/*
 * Puts the given renderer on the Effect sorting layer and clears any trail on enable, so a reused
 * object starts without an old trail.
 */
using UnityEngine;

public class ChangeOrder : MonoBehaviour {
    public Renderer render;
    void Start()
    {
        render.sortingLayerName = "Effect";
    }
    void OnEnable()
    {
        TrailRenderer trail = GetComponent<TrailRenderer>();
        if (trail != null)
        {
            trail.Clear();
        }

    }

}
