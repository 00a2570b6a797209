/*
 * On start, stores each child's local scale in a list, then calls Scale with 0.5 and true on the
 * attached ParticleSystem.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckScale : MonoBehaviour {
    public Transform target;
    List<Vector3> originalChildScale;
	void Start () {
        originalChildScale = new List<Vector3>();
        for (int i = 0; i < transform.childCount; i++)
        {
            originalChildScale.Add(transform.GetChild(i).localScale);
        }
        GetComponent<ParticleSystem>().Scale(0.5f, true);
    }
	
	void Update () {
    }
}
