// Stand-in for the particle-scaling extension: multiplies a ParticleSystem's start size (and its children's).
using UnityEngine;

public static class ParticleScaler
{
    public static void Scale(this ParticleSystem particles, float scale, bool includeChildren)
    {
        particles.startSize *= scale;
        if (includeChildren) ScaleChildren(particles.transform, scale);
    }

    static void ScaleChildren(Transform parent, float scale)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            ParticleSystem ps = child.GetComponent<ParticleSystem>();
            if (ps != null) ps.startSize *= scale;
            ScaleChildren(child, scale);
        }
    }
}
