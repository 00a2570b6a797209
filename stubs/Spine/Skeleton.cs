// Stand-in for Spine's Skeleton: counts the resets to the setup pose.
namespace Spine
{
    public class Skeleton
    {
        public int setupPoseCount;

        public void SetToSetupPose()
        {
            setupPoseCount++;
        }
    }
}
