// Stand-in for the LeanTween package: value, scale and local-move tweens run each frame by a hidden runner.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad }

public static class LeanTween
{
    static Runner runner;

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Value, from, to, Vector3.zero, Vector3.zero, time));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.Scale, 0f, 1f, gameObject.transform.localScale, to, time));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocal, 0f, 1f, gameObject.transform.localPosition, to, time));
    }

    static LTDescr Add(LTDescr d)
    {
        // The runner is destroyed with everything else when the world is reset, so it is made again on demand.
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        runner.tweens.Add(d);
        return d;
    }

    class Runner : MonoBehaviour
    {
        public List<LTDescr> tweens = new List<LTDescr>();

        void Update()
        {
            foreach (LTDescr d in tweens.ToArray())
            {
                if (d.Step()) tweens.Remove(d);
            }
        }
    }
}
