// Stand-in for Spine's AnimationState: records the animation last set and on which track.
namespace Spine
{
    public class AnimationState
    {
        public int track;
        public string animationName;
        public bool loop;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            track = trackIndex;
            this.animationName = animationName;
            this.loop = loop;
        }
    }
}
