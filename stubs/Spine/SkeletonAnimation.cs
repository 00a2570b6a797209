// Stand-in for Spine's SkeletonAnimation: a skeleton and its animation state, recording what is asked of them.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        Spine.Skeleton skeleton;
        Spine.AnimationState animationState;

        public Spine.Skeleton Skeleton
        {
            get { return skeleton ?? (skeleton = new Spine.Skeleton()); }
        }

        public Spine.AnimationState state
        {
            get { return animationState ?? (animationState = new Spine.AnimationState()); }
        }
    }
}
